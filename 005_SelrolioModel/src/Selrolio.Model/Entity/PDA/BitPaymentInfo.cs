namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 付款方式表 pda_pr_get_payment_info
    /// </summary>
    public class BitPaymentInfo
    {
    }
}
