/*
 * Carries a VipNo with a sig and an access token.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 会员支付
    /// </summary>
    public class VipPayRequest
    {
        public string VipNo { get; set; }

        public string sig { get; set; }

        public string access_token { get; set; }
    }
}
