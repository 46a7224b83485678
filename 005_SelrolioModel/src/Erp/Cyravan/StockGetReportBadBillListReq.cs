namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取报损单列表请求
    /// </summary>
    public class StockGetReportBadBillListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchNo { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
    }
}
