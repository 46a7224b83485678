namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 付款方式表 pda_pr_get_payment_info
    /// </summary>
    public class BitPaymentInfo
    {
        public string pay_way { get; set; }

        public string pay_name { get; set; }

        public string pay_flag { get; set; }
    }
}
