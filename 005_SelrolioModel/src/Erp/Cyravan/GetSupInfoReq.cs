namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取供应商列表请求
    /// </summary>
    public class GetSupInfoReq : BaseReq
    {
        public string OperId { get; set; }
    }
}
