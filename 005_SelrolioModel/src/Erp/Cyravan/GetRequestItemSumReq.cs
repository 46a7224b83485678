namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取要货商品汇总请求
    /// </summary>
    public class GetRequestItemSumReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchId { get; set; }
        public string BranchIdLogin { get; set; }
        public string EndDate { get; set; }
        public string ItemId { get; set; }
        public string ItemSubNo { get; set; }
        public string OperId { get; set; }
        public string SupId { get; set; }
    }
}
