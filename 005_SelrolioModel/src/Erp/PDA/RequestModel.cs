namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 通用请求包装
    /// </summary>
    public class RequestModel<T>
    {
        public T parm { get; set; }
    }
}
