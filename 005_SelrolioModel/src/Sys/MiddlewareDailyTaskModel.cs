using System;

namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 中间件每日任务状态
    /// </summary>
    public class MiddlewareDailyTaskModel
    {
        /// <summary>
        /// 每日任务是否已加载
        /// </summary>
        public static bool IsHadFirstLoad;

        /// <summary>
        /// 是否首次检查升级
        /// </summary>
        public static bool UpgradeMiddlewareFirstCheck = true;

        /// <summary>
        /// 强制升级下载地址
        /// </summary>
        public static string ForceUpgradeDownloadUrl;

        /// <summary>
        /// TCP升级指令首次时间
        /// </summary>
        public static DateTime UpgradeMiddlewareTCPFirstDate;

        /// <summary>
        /// 软件授权上传日期
        /// </summary>
        public static string UploadSoftSareAuth;

        /// <summary>
        /// 是否已上传中间件版本
        /// </summary>
        public static bool UploadMiddlewareVersion;

        /// <summary>
        /// 日志备份日期
        /// </summary>
        public static string MiddlewareLogFileBak;

        /// <summary>
        /// 主界面升级回调
        /// </summary>
        public static Action<UpgradeTriggerType> RunMainFormUIUpgradeCallBack;
    }
}
