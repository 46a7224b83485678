using System;

namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// 小程序会员管理
    /// </summary>
    public class MPInputModel
    {
        /// <summary>
        /// 会员手机
        /// </summary>
        public string VipNo { get; set; }

        /// <summary>
        /// 操作：register；login
        /// </summary>
        public string Type { get; set; }
    }
}
