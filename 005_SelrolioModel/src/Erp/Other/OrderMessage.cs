using System;

namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// CreateTime and PushTime are non-nullable. A message still at Status 0 therefore carries
    /// DateTime.MinValue as PushTime unless something sets it.
    /// </summary>
    public class OrderMessage
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 订单id
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// 推送消息
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 推送状态（0：未推送，1：已经推送）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 推送完成时间
        /// </summary>
        public DateTime PushTime { get; set; }
    }
}
