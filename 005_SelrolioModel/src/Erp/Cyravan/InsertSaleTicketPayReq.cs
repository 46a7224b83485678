namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单收款请求
    /// </summary>
    public class InsertSaleTicketPayReq : BaseReq
    {
        public string AppNo { get; set; }
        public string BranchNo { get; set; }
        public string CardId { get; set; }
        public decimal DisAmount { get; set; }
        public string EncryptBalance { get; set; }
        public string OperId { get; set; }
        public decimal PayAmount { get; set; }
        public string PayWay { get; set; }
        public string SheetNo { get; set; }
        public string XddNo { get; set; }
        public string XqOrderNo { get; set; }
        public string XqOrderType { get; set; }
    }
}
