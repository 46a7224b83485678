using System;
using System.Collections.Generic;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 对象工厂：同一通道（或同一键）只创建一个实例
    /// </summary>
    public static class ObjectFactoryHelper<T>
    {
        private static readonly Dictionary<string, T> _instrances = new Dictionary<string, T>();
        private static readonly object _lock = new object();

        /// <summary>
        /// 获取通道对应的实例，不存在时用构造函数(SysLogChannel)创建
        /// </summary>
        public static T GetInstrance(SysLogChannel sysLogChannel)
        {
            return GetInstrance(sysLogChannel?.Channel ?? string.Empty,
                () => (T)Activator.CreateInstance(typeof(T), new object[] { sysLogChannel }));
        }

        /// <summary>
        /// 获取键对应的实例，不存在时用create创建
        /// </summary>
        public static T GetInstrance(string key, Func<T> create)
        {
            lock (_lock)
            {
                T instrance;
                if (!_instrances.TryGetValue(key, out instrance))
                {
                    instrance = create();
                    _instrances[key] = instrance;
                }
                return instrance;
            }
        }
    }
}
