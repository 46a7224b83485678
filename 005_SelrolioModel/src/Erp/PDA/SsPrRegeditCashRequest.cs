/*
 * Carries an ss_no and a branch number with a token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrRegeditCashRequest
    {
        public string ss_no { get; set; }
        public string branch_no { get; set; }
        public string access_token { get; set; }
        public string sig { get; set; }
    }
}
