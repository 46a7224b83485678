using System;

namespace Selrolio.Model.Api.Table
{
    /// <summary>
    /// 操作员表
    /// </summary>
    public class accountinfo
    {
        #region Model
        /// <summary>
        /// 用户编号
        /// </summary>
        public int AccountId { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 用户真实姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 职务
        /// </summary>
        public string Position { get; set; }
        /// <summary>
        /// 首次使用时间
        /// </summary>
        public DateTime FirstUseTime { get; set; }
        /// <summary>
        /// 最后使用时间
        /// </summary>
        public DateTime LastUseTime { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime ValidTerm { get; set; }
        /// <summary>
        /// 授权类型(0商家、1门店)
        /// </summary>
        public string GrantType { get; set; }
        /// <summary>
        /// 商家ID
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 1.管理员, 0.普通
        /// </summary>
        public int IsAdmin { get; set; }
        /// <summary>
        /// 毛利信息日报开启状态(0未开启、1开启)
        /// </summary>
        public int DayStatus { get; set; }
        /// <summary>
        /// 毛利信息周报开启状态(0未开启、1开启)
        /// </summary>
        public int WeekStatus { get; set; }
        /// <summary>
        /// 毛利信息月报开启状态(0未开启、1开启)
        /// </summary>
        public int MonStatus { get; set; }
        /// <summary>
        /// 新零售小程序消息推送开启状态(0未开启、1开启)
        /// </summary>
        public int retailMsgStatus { get; set; }
        /// <summary>
        /// ERPOperId 操作员编号
        /// </summary>
        public string ERPOperId { get; set; }
        /// <summary>
        /// ERPOperName 操作员名称
        /// </summary>
        public string ERPOperName { get; set; }
        /// <summary>
        /// 操作员权限
        /// </summary>
        public string OperGrant { get; set; }
        #endregion Model
    }
}
