/*
 * Links an openid string to the vip numbered vipno, with a token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrUpdateVipOpenidRequest
    {
        public string vipno { get; set; }

        public string openid { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
