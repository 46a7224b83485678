using System;
using System.Collections.Concurrent;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 内存缓存：按日志通道（商户#门店）分区，可设过期时间
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// 缓存项
        /// </summary>
        private class CacheItem
        {
            public object Value;
            public DateTime? ExpireDate;

            public bool IsExpired
            {
                get { return ExpireDate.HasValue && ExpireDate.Value <= DateTime.Now; }
            }
        }

        private static readonly ConcurrentDictionary<string, CacheItem> _cache = new ConcurrentDictionary<string, CacheItem>();

        /// <summary>
        /// 通道内的缓存键
        /// </summary>
        private static string GetCacheKey(SysLogChannel channel, string key)
        {
            return (channel?.Channel ?? string.Empty) + "|" + key;
        }

        /// <summary>
        /// 取未过期的缓存项，过期的顺便移除
        /// </summary>
        private static bool TryGetItem(string cacheKey, out CacheItem item)
        {
            if (_cache.TryGetValue(cacheKey, out item))
            {
                if (!item.IsExpired)
                {
                    return true;
                }
                CacheItem removed;
                _cache.TryRemove(cacheKey, out removed);
            }
            item = null;
            return false;
        }

        /// <summary>
        /// 获取缓存，不存在或类型不符时返回默认值
        /// </summary>
        /// <typeparam name="T">值类型</typeparam>
        /// <param name="channel">日志通道</param>
        /// <param name="key">键</param>
        /// <returns>缓存值</returns>
        public static T Get<T>(SysLogChannel channel, string key)
        {
            CacheItem item;
            if (TryGetItem(GetCacheKey(channel, key), out item) && item.Value is T)
            {
                return (T)item.Value;
            }
            return default(T);
        }

        /// <summary>
        /// 获取缓存，不存在时调用create生成并缓存（生成null时不缓存）
        /// </summary>
        /// <typeparam name="T">值类型</typeparam>
        /// <param name="channel">日志通道</param>
        /// <param name="key">键</param>
        /// <param name="create">生成方法</param>
        /// <param name="expireDate">过期时间，null为不过期</param>
        /// <returns>缓存值</returns>
        public static T Get<T>(SysLogChannel channel, string key, Func<T> create, DateTime? expireDate = null)
        {
            string cacheKey = GetCacheKey(channel, key);
            CacheItem item;
            if (TryGetItem(cacheKey, out item) && item.Value is T)
            {
                return (T)item.Value;
            }
            T value = create();
            if (value != null)
            {
                _cache[cacheKey] = new CacheItem { Value = value, ExpireDate = expireDate };
            }
            return value;
        }

        /// <summary>
        /// 设置缓存，已存在则覆盖
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="expireDate">过期时间，null为不过期</param>
        public static void Set(SysLogChannel channel, string key, object value, DateTime? expireDate = null)
        {
            _cache[GetCacheKey(channel, key)] = new CacheItem { Value = value, ExpireDate = expireDate };
        }

        /// <summary>
        /// 添加缓存，已存在且未过期时不覆盖
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="expireDate">过期时间，null为不过期</param>
        /// <returns>是否添加成功</returns>
        public static bool Add(SysLogChannel channel, string key, object value, DateTime? expireDate = null)
        {
            string cacheKey = GetCacheKey(channel, key);
            CacheItem item;
            TryGetItem(cacheKey, out item);
            return _cache.TryAdd(cacheKey, new CacheItem { Value = value, ExpireDate = expireDate });
        }

        /// <summary>
        /// 移除缓存
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="key">键</param>
        public static void Remove(SysLogChannel channel, string key)
        {
            CacheItem removed;
            _cache.TryRemove(GetCacheKey(channel, key), out removed);
        }
    }
}
