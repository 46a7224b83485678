using System.Collections.Concurrent;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 锁帮助类：按键（如单号）获取锁对象
    /// </summary>
    public static class LockHelper
    {
        private static readonly ConcurrentDictionary<string, LockObj> _locks = new ConcurrentDictionary<string, LockObj>();

        /// <summary>
        /// 获取键对应的锁对象，同一个键总是返回同一个对象
        /// </summary>
        /// <param name="key">键，为空时共用一个对象</param>
        /// <returns>锁对象</returns>
        public static LockObj GetLock(string key)
        {
            return _locks.GetOrAdd(key ?? string.Empty, k => new LockObj());
        }
    }
}
