namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 客户端升级命令
    /// </summary>
    public enum UpgradeTriggerType
    {
        /// <summary>
        /// 点击触发
        /// </summary>
        isClick = 1,
        /// <summary>
        /// TCP指令
        /// </summary>
        isTcpCmd = 2,
        /// <summary>
        /// 定时任务
        /// </summary>
        isJob = 3,
        /// <summary>
        /// 打开页面
        /// </summary>
        isOpen = 4,
        /// <summary>
        /// 每日定时任务
        /// </summary>
        DailyTimeTask = 5,
        /// <summary>
        /// 服务强制升级界面
        /// </summary>
        WinServiceForceUpgradeUI = 6
    }
}
