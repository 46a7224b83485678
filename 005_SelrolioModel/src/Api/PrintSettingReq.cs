using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 获取小票打印信息请求实体
    /// </summary>
    public class PrintSettingReq:BaseReq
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
