namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取收银员交班汇总请求
    /// </summary>
    public class GetOperBatchSumReq : BaseReq
    {
        public string BranchId { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
    }
}
