using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Api.Request
{
    /// <summary>
    /// 客户端升级请求实体
    /// </summary>
    public class CheckVesionInput
    {
        /// <summary>
        /// 企业ID
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 门店编码
        /// </summary>
        public string BrachNo { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string VersionCode { get; set; }
        /// <summary>
        /// app加密密匙
        /// </summary>
        public string BranchKey { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public int ID { get; set; }
    }
}
