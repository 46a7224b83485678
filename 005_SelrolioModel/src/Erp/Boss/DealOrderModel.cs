using System;

namespace Selrolio.Model.Erp.Boss
{
    /// <summary>
    /// 订单处理实体(处理WMS库存)
    /// </summary>
    public class DealOrderModel
    {
        /// <summary>
        /// 订单HEADID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// ZZG or WPT
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 在Type=WPT时，OrderId是flowno
        /// 在Type=ZZG时，OrderiD是flowid
        /// </summary>
        public string OrderId { get; set; }
    }
}
