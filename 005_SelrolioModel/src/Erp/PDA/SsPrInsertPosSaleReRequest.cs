/*
 * Identifies a sale by its sheet and flow numbers, with an access token but no sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrInsertPosSaleReRequest
    {
        public string sheet_no
        { get; set; }

        public string flow_no { get; set; }

        public string access_token { get; set; }
    }
}
