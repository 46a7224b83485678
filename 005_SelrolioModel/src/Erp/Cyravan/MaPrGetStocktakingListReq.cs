namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取盘点单列表请求
    /// </summary>
    public class MaPrGetStocktakingListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchNo { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
    }
}
