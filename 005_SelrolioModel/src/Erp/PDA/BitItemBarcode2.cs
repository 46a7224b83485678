namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 一品多码（分页下载） pda_pr_get_item_barcode_app
    /// </summary>
    public class BitItemBarcode2 : BitItemBarcode
    {
    }
}
