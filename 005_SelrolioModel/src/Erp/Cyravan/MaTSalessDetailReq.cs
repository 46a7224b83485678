namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单明细信息
    /// </summary>
    public class MaTSalessDetailReq
    {
        public string SheetNo { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
        public string ItemClsno { get; set; }
        public decimal SourcePrice { get; set; }
        public decimal SalePrice { get; set; }
        public decimal SaleQty { get; set; }
        public decimal SaleAmt { get; set; }
        public decimal DeductRate { get; set; }
        public string SpecFlag { get; set; }
        public string SpecFlowId { get; set; }
        public string ResItem { get; set; }
        public string ClerNo { get; set; }
        public decimal DeductJf { get; set; }
        public decimal SpecJf { get; set; }
        public string FpromoteNO { get; set; }
        public string Fpromote2NO { get; set; }
        public string Fpromote3NO { get; set; }
        public decimal FfavAmt { get; set; }
        public decimal Ffav2Amt { get; set; }
        public decimal Ffav3Amt { get; set; }
        public decimal couponDeductionMoneyDouble { get; set; }
    }
}
