namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品信息请求
    /// </summary>
    public class GetItemInfo2Req : BaseReq
    {
        public string BranchNo { get; set; }
        public string ItemNo { get; set; }
    }
}
