namespace Selrolio.BI.Interceptors
{
    /// <summary>
    /// 校验类型
    /// </summary>
    public enum CustomValidationType
    {
        /// <summary>
        /// 业务服务校验
        /// </summary>
        Service
    }
}
