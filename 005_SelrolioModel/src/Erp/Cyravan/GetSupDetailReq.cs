namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取供应商详情请求
    /// </summary>
    public class GetSupDetailReq : BaseReq
    {
        public string SupId { get; set; }
    }
}
