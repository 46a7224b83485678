/*
 * Identifies a sale flow at a branch for an integer customer id, with a token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrPickSaleRequest
    {
        public string flow_no { get; set; }

        public int custid { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
