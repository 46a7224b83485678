namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 盘点范围 pda_pr_get_check_init
    /// </summary>
    public class IctCheckInit
    {
    }
}
