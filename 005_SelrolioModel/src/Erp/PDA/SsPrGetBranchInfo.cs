namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 门店信息 ss_pr_get_branch_info
    /// </summary>
    public class SsPrGetBranchInfo
    {
        public string branch_no { get; set; }

        public string branch_name { get; set; }
    }
}
