/*
 * Carries a device record with a numeric id, IMEI, and branch, customer and product codes.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaDeviceImeiResp
    {
        public int DeviceId { get; set; }

        public string IMEI { get; set; }

        public string BranchNo { get; set; }

        public string CustId { get; set; }

        public string ProductCode { get; set; }

        public string ProductCodeForMerchantAssistant { get; set; }

        /// <summary>
        /// Has no setter and always returns "1".
        /// </summary>
        public string Flag { get { return "1"; } }
    }
}
