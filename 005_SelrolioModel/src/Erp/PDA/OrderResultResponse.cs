/*
 * Outcome of an order submission, returned entirely as strings: identifiers of the sale, points
 * earned and totalled, and a ret code paired with msg text.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class OrderResultResponse
    {
        public string sheet_no { get; set; }

        public string apptoxiangqianorderno { get; set; }

        public string flow_no { get; set; }

        public string vip_no { get; set; }

        public string new_jf { get; set; }

        public string total_jf { get; set; }

        public string ret { get; set; }

        public string msg { get; set; }
    }
}
