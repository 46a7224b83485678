namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 修改DB状态参数
    /// </summary>
    public class GetAppDBStatusReq : BaseReq
    {
        /// <summary>客户编码</summary>
        public string CustId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }
    }
}
