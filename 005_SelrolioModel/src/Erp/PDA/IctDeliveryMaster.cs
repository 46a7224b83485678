using System;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 配送单主表 pda_pr_get_delivery_master
    /// </summary>
    public class IctDeliveryMaster
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        public string d_branch_no { get; set; }

        public string oper_id { get; set; }

        public DateTime oper_date { get; set; }

        public string approve_flag { get; set; }
    }
}
