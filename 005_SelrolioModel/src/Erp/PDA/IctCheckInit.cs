using System;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 盘点范围 pda_pr_get_check_init
    /// </summary>
    public class IctCheckInit
    {
        public string sheet_no { get; set; }

        public string oper_range { get; set; }

        public string dept_no { get; set; }

        public string check_cls { get; set; }

        public string use_flag { get; set; }

        public DateTime oper_date { get; set; }
    }
}
