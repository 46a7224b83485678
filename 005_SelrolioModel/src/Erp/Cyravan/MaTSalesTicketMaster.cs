namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门票单主表信息
    /// </summary>
    public class MaTSalesTicketMaster
    {
        public string BranchId { get; set; }
        public string BranchIdDb { get; set; }
        public string CustNo { get; set; }
        public string Discount { get; set; }
        public string Memo { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string OrderMan { get; set; }
        public string OrderType { get; set; }
        public string PaidAmt { get; set; }
        public string RealAmt { get; set; }
        public string SheetBrief { get; set; }
        public string SheetNo { get; set; }
        public string SheetReason { get; set; }
        public string SupNo { get; set; }
        public string TotalAmt { get; set; }
        public string UpFlag { get; set; }
        public string VoucherNo { get; set; }
    }
}
