namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台分页列表请求参数
    /// </summary>
    public class ListRequest<T>
    {
        public int rows { get; set; }
        public int page { get; set; }
        public T paramRequest { get; set; }
    }
}
