namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台分页列表返回数据
    /// </summary>
    public class VipDetailListResponse<T>
    {
        public T results { get; set; }
        public string message { get; set; }
    }
}
