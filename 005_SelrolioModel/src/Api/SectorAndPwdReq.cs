using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 租户-操作人员-密码-归属门店请求实体
    /// </summary>
    public class SectorAndPwdReq:BaseReq
    {
        /// <summary>
        /// 租户ID
        /// </summary>
        public int CustId { get; set; }
    }
}
