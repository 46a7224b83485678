namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单主表信息
    /// </summary>
    public class MaTSalessMasterReq
    {
        public string SheetNo { get; set; }
        public string AppSheetNo { get; set; }
        public string VipNo { get; set; }
        public string BranchNo { get; set; }
        public string CashierNo { get; set; }
        public decimal SaleAmt { get; set; }
        public decimal DeductJf { get; set; }
        public decimal NewJf { get; set; }
        public string userId { get; set; }
        public string OperDate { get; set; }
        public string CashNo { get; set; }
        public string UpFlag { get; set; }
        public string Memo { get; set; }
        public string SaleWay { get; set; }
        public string SourceSheetNo { get; set; }
        public string oper_num { get; set; }
        public string item_sprice { get; set; }
        public string create_time { get; set; }
        public string open_id { get; set; }
        public string XddBranchNo { get; set; }
    }
}
