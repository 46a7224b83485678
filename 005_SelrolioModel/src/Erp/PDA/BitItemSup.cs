namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商表 pda_pr_get_item_sup
    /// </summary>
    public class BitItemSup
    {
        public int item_id { get; set; }

        public string branch_id { get; set; }

        public int sup_id { get; set; }

        public string sale_way { get; set; }

        public string ctrlprice_flag { get; set; }

        public string def_sup_flag { get; set; }
    }
}
