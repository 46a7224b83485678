/*
 * Holds a pickup sale header; oper_date is a DateTime while total_amt is a string.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    //提货相关
    public class SsPrPickSaleMaster
    {
        public string flow_no { set; get; }
        public string branch_no { set; get; }
        public DateTime oper_date { set; get; }
        public string total_amt { set; get; }
    }
}
