/*
 * Same as SsPrGetCashierRequest, with an added cashier_no that names one cashier.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetCashierRequest1
    {
        public string row_version { get; set; }

        public string branch_no { get; set; }

        public string cashier_no { get; set; }

        public string sig { get; set; }
    }
}
