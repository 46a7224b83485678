using System.Text.RegularExpressions;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 字符串帮助类
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 是否全为数字
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>非空且只含0-9时为true</returns>
        public static bool IsNumber(string str)
        {
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[0-9]+$");
        }
    }
}
