namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 订单状态查询返回结果
    /// </summary>
    public class OrderStatesResult
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 订单修改时间
        /// </summary>
        public string UpdateTime { get; set; }
    }
}
