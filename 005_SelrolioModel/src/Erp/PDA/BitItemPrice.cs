namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品门店价格表 pda_pr_get_warehouse_item_price
    /// </summary>
    public class BitItemPrice
    {
        public int item_id { get; set; }

        public string item_no { get; set; }

        public string branch_id { get; set; }

        public string branch_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal sale_price { get; set; }

        public decimal vip_price { get; set; }

        public decimal vip_price1 { get; set; }

        public decimal vip_price2 { get; set; }
    }
}
