/*
 * Pairs an ItemNo with one ItemSubno, both as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemBarcodeListResp
    {
        public string ItemNo { get; set; }

        public string ItemSubno { get; set; }
    }
}
