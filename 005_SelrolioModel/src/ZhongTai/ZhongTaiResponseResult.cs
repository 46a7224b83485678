namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台接口通用返回结果
    /// </summary>
    public class ZhongTaiResponseResult<T>
    {
        public int code { get; set; }
        public T data { get; set; }
        public string msg { get; set; }
    }
}
