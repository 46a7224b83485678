/*
 * Asks for transfer detail by branch and approve_date, with the date passed as a string.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class TransferRequestDetailRequest
    {
        public string approve_date { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
