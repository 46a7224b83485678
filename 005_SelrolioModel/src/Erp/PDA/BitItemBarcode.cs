namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 一品多码表 pda_pr_get_item_barcode
    /// </summary>
    public class BitItemBarcode
    {
        public int item_id { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }
    }
}
