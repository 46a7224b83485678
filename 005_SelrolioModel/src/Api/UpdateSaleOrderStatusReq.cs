namespace Selrolio.Model.Api
{
    /// <summary>
    /// 修改销售订单状态请求实体
    /// </summary>
    public class UpdateSaleOrderStatusReq
    {
        /// <summary>
        /// 销售订单单号
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 支付流水号
        /// </summary>
        public string flow_no { get; set; }
    }
}
