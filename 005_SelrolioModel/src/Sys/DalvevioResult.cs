namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 云端接口返回结果
    /// </summary>
    public class DalvevioResult<T>
    {
        /// <summary>
        /// 返回码，0000为成功
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public T data { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsOk
        {
            get { return code == "0000"; }
        }

        /// <summary>
        /// 成功
        /// </summary>
        public DalvevioResult<T> Success(T data)
        {
            this.code = "0000";
            this.msg = "成功";
            this.data = data;
            return this;
        }

        /// <summary>
        /// 失败
        /// </summary>
        public DalvevioResult<T> Error(string code, string msg)
        {
            this.code = code;
            this.msg = msg;
            return this;
        }
    }
}
