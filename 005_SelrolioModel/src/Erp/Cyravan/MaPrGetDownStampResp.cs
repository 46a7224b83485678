/*
 * Carries a single MaxRowVersion value, held as a string.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetDownStampResp
    {
        public string MaxRowVersion { get; set; }
    }
}
