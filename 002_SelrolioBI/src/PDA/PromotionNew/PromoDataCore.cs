using System;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 促销数据公共判断
    /// </summary>
    public class PromoDataCore
    {
        private SysLogChannel _sysLogChannel;

        public PromoDataCore(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
        }

        /// <summary>
        /// 时间段判断（不判断日期）
        /// </summary>
        /// <param name="bt">开始时间</param>
        /// <param name="et">结束时间</param>
        /// <returns></returns>
        public bool Timeslot(DateTime bt, DateTime et)
        {
            string etnl = et.ToShortTimeString();
            if (etnl.StartsWith("00"))
            {
                return true;
            }
            DateTime nt = Convert.ToDateTime(DateTime.Now.ToShortTimeString());
            DateTime start = Convert.ToDateTime(bt.ToShortTimeString());
            DateTime end = Convert.ToDateTime(etnl);
            return DateTime.Compare(nt, start) >= 0 && DateTime.Compare(end, nt) >= 0;
        }
    }
}
