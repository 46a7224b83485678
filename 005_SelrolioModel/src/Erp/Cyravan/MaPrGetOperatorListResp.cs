/*
 * One operator record: id, name, password string, grant and role, price range, phone, and branch,
 * supplier and class grants, plus a purchase price raise rate and its flag.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetOperatorListResp
    {
        public string OperId { get; set; }

        public string OperName { get; set; }

        public string OperPw { get; set; }

        /// <summary>
        /// This is the only int in the record; every other field is a string.
        /// </summary>
        public int OperStatus { get; set; }

        public string OperGrant { get; set; }

        public string OperRole { get; set; }

        public string PriceRange { get; set; }

        public string Tel { get; set; }

        public string GrantBranch { get; set; }

        public string GrantSup { get; set; }

        public string GrantCls { get; set; }

        public string PurchasePriceRaiseRateFlag { get; set; }

        public string PurchasePriceRaiseRate { get; set; }
    }
}
