namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员预支付返回
    /// </summary>
    public class VipPrePayResponse
    {
        public string platOrderId { get; set; }
    }
}
