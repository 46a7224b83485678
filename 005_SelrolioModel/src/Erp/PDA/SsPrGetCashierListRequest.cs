/*
 * Asks for the cashiers of one branch, with a sig string.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetCashierListRequest
    {
        public string branch_no { get; set; }
        public string sig { get; set; }
    }
}
