namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 通用返回结果
    /// </summary>
    public class ReturnModel<T>
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public string StatusNo { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 记录数
        /// </summary>
        public object RecordCount { get; set; }

        /// <summary>
        /// 失败
        /// </summary>
        public ReturnModel<T> Fail(string statusNo, string message, T data = default(T))
        {
            return CommonDealReturnModel.Fail(this, statusNo, message, data);
        }
    }
}
