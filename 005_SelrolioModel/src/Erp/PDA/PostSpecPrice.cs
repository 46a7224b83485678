namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 特价信息 pda_pr_get_spec_price
    /// </summary>
    public class PostSpecPrice
    {
    }
}
