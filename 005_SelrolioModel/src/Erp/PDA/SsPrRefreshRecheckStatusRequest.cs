/*
 * Names a sheet and an operator, signed with sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrRefreshRecheckStatusRequest
    {
        public string sheet_no { get; set; }

        public string oper_no { get; set; }

        public string sig { get; set; }
    }
}
