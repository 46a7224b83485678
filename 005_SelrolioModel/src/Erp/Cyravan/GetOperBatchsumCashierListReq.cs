namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取收银员交班列表请求
    /// </summary>
    public class GetOperBatchsumCashierListReq : BaseReq
    {
        public string BranchId { get; set; }
        public string OperId { get; set; }
        public string ShowAll { get; set; }
    }
}
