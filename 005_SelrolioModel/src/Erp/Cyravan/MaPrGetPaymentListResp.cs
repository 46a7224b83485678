namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPaymentListResp
    {
        public string PayWay { get; set; }

        public string PayName { get; set; }

        /// <summary>
        /// A string, so compare it as text.
        /// </summary>
        public string PayFlag { get; set; }
    }
}
