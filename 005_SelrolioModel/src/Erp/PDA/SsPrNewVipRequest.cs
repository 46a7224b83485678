/*
 * Request to create a vip of a given type for a phone number at a branch, with a token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrNewVipRequest
    {
        public string vip_type { get; set; }

        public string tel_phone { get; set; }

        public string ls_exeo { get; set; }

        public string sig { get; set; }

        public string access_token { get; set; }

        public string branch_no { get; set; }
    }
}
