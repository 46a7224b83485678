/*
 * Pairs a stamp string with a row version string, both returned as text.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class DownStampsResponse
    {
        public string stamp { get; set; }
        public string row_version { get; set; }
    }
}
