namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员 pda_pr_get_operator
    /// </summary>
    public class SatOperator
    {
        public string oper_id { get; set; }

        public string oper_name { get; set; }

        public string oper_pw { get; set; }

        public string oper_status { get; set; }
    }
}
