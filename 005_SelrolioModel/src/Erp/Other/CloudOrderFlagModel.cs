/*
 * Result holder pairing a success flag, code and messages with the operator's name, role and admin
 * flag, plus two string-valued option flags.
 */
namespace Selrolio.Model.Erp.Other
{
    public class CloudOrderFlagModel
    {
        public bool resultBool { get; set; }
        public string Code { get; set; }
        public string resultError { get; set; }
        public string Message { get; set; }
        public string OperName { get; set; }
        public string RoleName { get; set; }
        public bool IsAdmin { get; set; }

        public string HideDeliveryPriceFlag { get; set; }

        public string StocktakingFilterFlag { get; set; }
    }
}
