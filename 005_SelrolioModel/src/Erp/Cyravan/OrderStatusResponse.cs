namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 中台订单支付状态
    /// </summary>
    public class OrderStatusResponse
    {
        public int payStatus { get; set; }
    }
}
