namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员 pda_pr_get_operator
    /// </summary>
    public class SatOperator
    {
    }
}
