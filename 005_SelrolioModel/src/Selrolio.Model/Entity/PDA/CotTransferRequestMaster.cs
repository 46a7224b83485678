using System;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 要货单主表 pda_pr_get_transfer_request_master
    /// </summary>
    public class CotTransferRequestMaster
    {
        public string sheet_no { get; set; }

        public string d_branch_no { get; set; }

        public string branch_no { get; set; }

        public string oper_id { get; set; }

        public DateTime oper_date { get; set; }

        public string total_amt { get; set; }
    }
}
