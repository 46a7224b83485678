using System;
using System.Globalization;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 时间帮助类
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Unix纪元
        /// </summary>
        private static readonly DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 时间转Unix时间戳
        /// </summary>
        /// <param name="dateTime">时间（本地时间按本地时区换算）</param>
        /// <param name="unit">单位：s秒，ms毫秒</param>
        /// <returns>时间戳</returns>
        public static long ToUnixTimeStamp(DateTime dateTime, string unit)
        {
            TimeSpan span = dateTime.ToUniversalTime() - _unixEpoch;
            if (string.Equals(unit, "ms", StringComparison.OrdinalIgnoreCase))
            {
                return (long)span.TotalMilliseconds;
            }
            return (long)span.TotalSeconds;
        }

        /// <summary>
        /// 转为时间字符串(yyyy-MM-dd HH:mm:ss)，为空或不是时间时取当前时间
        /// </summary>
        /// <param name="value">时间或时间字符串</param>
        /// <returns>时间字符串</returns>
        public static string ConvertDateTimeDefaultNow(object value)
        {
            DateTime dateTime;
            if (value is DateTime)
            {
                dateTime = (DateTime)value;
            }
            else if (value == null || value == DBNull.Value
                || !DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime)
                || dateTime == DateTime.MinValue)
            {
                dateTime = DateTime.Now;
            }
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
