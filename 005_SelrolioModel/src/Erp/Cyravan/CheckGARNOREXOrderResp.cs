namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 校验是否存在模块订单响应
    /// </summary>
    public class CheckGARNOREXOrderResp
    {
        /// <summary>
        /// 销售模块操作是否成功（1.成功 0.失败）
        /// </summary>
        public string IsSuccess { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrMsg { get; set; }
    }
}
