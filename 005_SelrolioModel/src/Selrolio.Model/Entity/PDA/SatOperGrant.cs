namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员权限 pda_pr_get_oper_grant
    /// </summary>
    public class SatOperGrant
    {
    }
}
