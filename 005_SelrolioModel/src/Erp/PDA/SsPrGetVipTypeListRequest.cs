/*
 * Carries only the access token and sig; it has no filter.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetVipTypeListRequest
    {
        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
