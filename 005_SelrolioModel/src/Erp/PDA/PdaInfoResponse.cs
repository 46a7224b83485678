/*
 * Identifies a PDA device by its id and serial id.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class PdaInfoResponse
    {
        public string pda_id { get; set; }
        public string serial_id { get; set; }
    }
}
