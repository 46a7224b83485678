namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 订单状态查询
    /// </summary>
    public class OrderStateReq:BaseReq
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string SheetNo { get; set; }
    }
}
