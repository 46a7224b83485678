/*
 * Holds one cashier entry: id, name, password string, SpecFlag and two limit grants, all as
 * strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetCashierResp
    {
        public string CashierId { get; set; }

        public string CashierName { get; set; }

        public string CashierPw { get; set; }

        public string SpecFlag { get; set; }

        public string DctLimitedGrant { get; set; }

        public string AmtLimitedGrant { get; set; }
    }
}
