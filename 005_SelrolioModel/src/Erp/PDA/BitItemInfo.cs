namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品信息表 pda_pr_get_item_info
    /// </summary>
    public class BitItemInfo
    {
        public int item_id { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string item_name { get; set; }

        public string item_clsid { get; set; }

        public int item_brand { get; set; }

        public string item_size { get; set; }

        public string unit_no { get; set; }

        public decimal in_price { get; set; }

        public decimal sale_price { get; set; }

        public decimal min_saleprice { get; set; }

        public int sup_id { get; set; }

        public string lifecycle_flag { get; set; }
    }
}
