namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 检查升级
    /// </summary>
    public class CheckVesionRes
    {
        /// <summary>
        /// 是否需要升级
        /// </summary>
        public bool IsNeedUpgrade { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string VersionCode { get; set; }
        /// <summary>
        /// 版本名
        /// </summary>
        public string VersionName { get; set; }
        /// <summary>
        /// 版本说明
        /// </summary>
        public string VersionRemark { get; set; }
        /// <summary>
        /// 更新路径
        /// </summary>
        public string DownLoadUrl { get; set; }
        /// <summary>
        /// 升级类型(0-手动升级、1-系统强制升级)
        /// </summary>
        public int UpgradeType { get; set; }
    }
}
