using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 支付账户请求实体
    /// </summary>
    public class PayAccountReq : BaseReq
    {
        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public string CustId { get; set; }
    }
}
