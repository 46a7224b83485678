using System;

namespace Selrolio.Lib
{
    /// <summary>
    /// 锁对象：同一个键共用一个实例，可记录防重复提交的过期时间
    /// </summary>
    public class LockObj
    {
        /// <summary>
        /// 过期时间（在此之前视为重复操作）
        /// </summary>
        public DateTime? ExpireDate { get; set; }
    }
}
