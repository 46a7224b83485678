namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品单位表 pda_pr_get_item_unit
    /// </summary>
    public class BitItemUnit
    {
        public int item_id { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal sale_price { get; set; }

        public decimal vip_price { get; set; }

        public decimal vip_price1 { get; set; }

        public decimal vip_price2 { get; set; }
    }
}
