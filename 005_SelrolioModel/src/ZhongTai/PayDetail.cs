namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台上传订单支付明细
    /// </summary>
    public class PayDetail
    {
        public int payMoney { get; set; }
        public string erpPayTypeCode { get; set; }
        public int payType { get; set; }
        public string erpPayName { get; set; }
        public string orderId { get; set; }
        public string thirdOrderId { get; set; }
    }
}
