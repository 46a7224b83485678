namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 外卖订单主表
    /// </summary>
    public class wm_t_temp_master
    {
        public string id { get; set; }
        public string wmCode { get; set; }
        public string wmName { get; set; }
        public string thirdOrderId { get; set; }
        public string thirdDaySeq { get; set; }
        public string serialNumber { get; set; }
        public string status { get; set; }
        public string Sheet_status { get; set; }
        public string createDate { get; set; }
        public string specifiedDeliveryTime { get; set; }
        public string caution { get; set; }
        public string distance { get; set; }
        public string isThirdShipping { get; set; }
        public string payType { get; set; }
        public string recipientName { get; set; }
        public string recipientPhone { get; set; }
        public string recipientAddress { get; set; }
        public string originalPrice { get; set; }
        public string Total { get; set; }
        public string shopReceiptAmount { get; set; }
        public string actPlatformFee { get; set; }
        public string actShopFee { get; set; }
        public string platformServiceFee { get; set; }
        public string packingFee { get; set; }
        public string packingNum { get; set; }
        public string shippingFee { get; set; }
        public string item_sprice { get; set; }
        public string hasInvoiced { get; set; }
        public string taxerId { get; set; }
        public string invoiceTitle { get; set; }
    }
}
