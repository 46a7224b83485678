namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收银员组信息 ss_pr_get_cashierlist
    /// </summary>
    public class SsPrGetCashierList
    {
        public string cashier_no { get; set; }
    }
}
