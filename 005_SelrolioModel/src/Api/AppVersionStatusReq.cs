using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 商家助手版本检测请求实体
    /// </summary>
    public class AppVersionStatusReq:BaseReq
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        public int ProductType { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// IMEI号
        /// </summary>
        public string IMEI { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string CurrVersion { get; set; }

        /// <summary>
        /// 是否是内部版本强制升级用
        /// </summary>
        public string isMidToApi { get; set; }
    }
}
