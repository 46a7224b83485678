using System;

namespace LordaTec.CommonUtil
{
    /// <summary>
    /// 时间常量
    /// </summary>
    public static class TimeUtil
    {
        /// <summary>
        /// 最小日期（数据库datetime的最小值）
        /// </summary>
        public static DateTime MinDate { get; } = new DateTime(1900, 1, 1);
    }
}
