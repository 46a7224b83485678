using System;

namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 会员促销流水
    /// </summary>
    public class VipFlow
    {
        public string flow_no { get; set; }
        public DateTime oper_date { get; set; }
    }
}
