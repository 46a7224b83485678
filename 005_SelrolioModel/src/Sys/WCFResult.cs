namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 中间件指令返回结果
    /// </summary>
    public class WCFResult<T>
    {
        /// <summary>
        /// 返回码（KmWCFError）
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public T data { get; set; }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// 成功
        /// </summary>
        public WCFResult<T> Success(T data, int count = 0)
        {
            this.code = (int)KmWCFError.Success;
            this.msg = "OK";
            this.data = data;
            this.count = count;
            return this;
        }

        /// <summary>
        /// 失败
        /// </summary>
        public WCFResult<T> Error(KmWCFError code, string msg)
        {
            this.code = (int)code;
            this.msg = msg;
            return this;
        }
    }
}
