namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取柜组商品列表请求
    /// </summary>
    public class GetCounterItemListReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string CounterNo { get; set; }
        public string PageIndex { get; set; }
        public string PageSize { get; set; }
    }
}
