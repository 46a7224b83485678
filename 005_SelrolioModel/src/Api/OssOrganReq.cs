namespace Selrolio.Model.Api
{
    /// <summary>
    /// 中台请求门店实体
    /// </summary>
    public class OssOrganReq
    {
        /// <summary>
        /// 门店代码
        /// </summary>
        public string organ_no { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string organ_name { get; set; }
        /// <summary>
        /// 门店类型(0直营 1第三方)
        /// </summary>
        public string role_no { get; set; }
    }

    /// <summary>
    /// 中台响应实体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OssReturnReq<T> 
    {
        /// <summary>
        /// 返回码(ResultCode=0，请求成功。ResultCode=1，返回错误原因)
        /// </summary>
        public string ResultCode { get; set; }
        /// <summary>
        /// 返回码描述
        /// </summary>
        public string ResultMsg { get; set; }
        /// <summary>
        /// 返回总记录数
        /// </summary>
        public string TotalRows { get; set; }
        /// <summary>
        /// 返回门店数组对象
        /// </summary>
        public T organ_info { get;set;}
    }
}
