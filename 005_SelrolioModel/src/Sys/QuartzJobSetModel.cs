namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 任务调度设置（QuartzJobSet.json）
    /// </summary>
    public class QuartzJobSetModel
    {
        /// <summary>
        /// 任务名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 任务组
        /// </summary>
        public string group { get; set; }

        /// <summary>
        /// 任务类
        /// </summary>
        public string cls { get; set; }

        /// <summary>
        /// 执行间隔（秒）
        /// </summary>
        public int interval { get; set; }
    }
}
