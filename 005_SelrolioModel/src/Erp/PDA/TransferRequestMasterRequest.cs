/*
 * Asks for transfer headers by branch and approve_date, with a token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class TransferRequestMasterRequest
    {
        public string approve_date { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
