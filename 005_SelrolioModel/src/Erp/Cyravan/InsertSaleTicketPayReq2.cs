namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单收款补偿信息
    /// </summary>
    public class InsertSaleTicketPayReq2
    {
        public string AppNo { get; set; }
        public string SheetNo { get; set; }
        public string PayWay { get; set; }
        public decimal PayAmount { get; set; }
        public decimal DisAmount { get; set; }
        public string OperId { get; set; }
        public string CardId { get; set; }
        public string XddNo { get; set; }
        public string CreateDate { get; set; }
        public string XqOrderNo { get; set; }
        public string XqOrderType { get; set; }
        public string EncryptBalance { get; set; }
    }
}
