namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取加盟店信用额度请求
    /// </summary>
    public class GetLeagueBranchCreditReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string DbranchNo { get; set; }
        public string OperId { get; set; }
    }
}
