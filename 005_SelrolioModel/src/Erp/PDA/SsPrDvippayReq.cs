/*
 * Request to charge a vip card: trans_amt is the decimal amount, and the branch, order number,
 * encrypted balance, token and sig travel as text.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrDvippayReq
    {
        public string card_id
        { get; set; }

        public decimal trans_amt { get; set; }

        public string branch_no { get; set; }

        /// <summary>
        /// 支付订单号
        /// </summary>
        public string order_no
        { get; set; }

        public string encryptBalance { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
