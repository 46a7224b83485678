namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 订单分享请求
    /// </summary>
    public class OrderShareReq : BaseReq
    {
        public string OrderNo { get; set; }
        public string Timestamp { get; set; }
    }
}
