using System;

namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销前置设置
    /// </summary>
    public class SpecDetailBak
    {
        public string sheet_no { get; set; }
        public string flow_id { get; set; }
        public decimal full_amt { get; set; }
        public decimal deduct_amt { get; set; }
        public int item_id { get; set; }
        public string item_subno { get; set; }
        public string vip_flag { get; set; }
        public decimal discount { get; set; }
        public int method_priority { get; set; }
        public DateTime update_Datetime { get; set; }
    }
}
