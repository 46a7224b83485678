namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单主表补偿信息
    /// </summary>
    public class MaTSalessMasterBakRequest
    {
        public string BranchNo { get; set; }
        public string CashierNo { get; set; }
        public string CashNo { get; set; }
        public string member_id { get; set; }
        public string Memo { get; set; }
        public string OperDate { get; set; }
        public decimal SaleAmt { get; set; }
        public string SaleWay { get; set; }
        public string SheetNo { get; set; }
        public string SourceSheetNo { get; set; }
        public string UpFlag { get; set; }
        public string VipNo { get; set; }
        public string XddBranchNo { get; set; }
        public string XqBranchLoginNumber { get; set; }
    }
}
