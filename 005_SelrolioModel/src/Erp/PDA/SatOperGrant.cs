namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员权限 pda_pr_get_oper_grant
    /// </summary>
    public class SatOperGrant
    {
        public string oper_id { get; set; }

        public string func_id { get; set; }

        public string grant_string { get; set; }
    }
}
