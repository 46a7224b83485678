namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 客户信息 pda_pr_get_client_info
    /// </summary>
    public class BitClientInfo
    {
    }
}
