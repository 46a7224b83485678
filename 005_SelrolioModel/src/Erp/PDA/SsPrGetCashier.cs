namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收银员信息 ss_pr_get_cashier
    /// </summary>
    public class SsPrGetCashier
    {
        public string cashier_no { get; set; }
    }
}
