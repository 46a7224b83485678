using System;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public static class ConvertHelper
    {
        /// <summary>
        /// 转换为T类型，转换失败返回默认值
        /// </summary>
        public static T To<T>(object value, T defaultValue = default(T))
        {
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            try
            {
                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(type, value.ToString().Trim(), true);
                }
                return (T)Convert.ChangeType(value is string ? ((string)value).Trim() : value, type);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
