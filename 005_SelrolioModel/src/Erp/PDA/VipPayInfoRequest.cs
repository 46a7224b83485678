/*
 * Vip card payment details: decimal pay and sale amounts and points deducted, the card, branch,
 * cashier and order numbers, plus a token, a sig and an encrypted balance.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class VipPayInfoRequest
    {
        public string CardNo { get; set; }

        public string BranchNo { get; set; }

        public string CashierNo { get; set; }

        public decimal PayAmt { get; set; }// 支付金额

        public string OrderNo { get; set; }// 支付订单号

        public decimal sale_amt { get; set; }// 销售金额

        public decimal deduct_jf { get; set; }// 扣减积分

        public string sig { get; set; }

        public string access_token { get; set; }

        public string EncryptBalance { get; set; }
    }
}
