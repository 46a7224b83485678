namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取单据分享请求
    /// </summary>
    public class GetBillShareReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
