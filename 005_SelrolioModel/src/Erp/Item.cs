namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销计算商品
    /// </summary>
    public class Item
    {
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public int Id { get; set; }
        public string item_name { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string _item_size { get; set; }
        public string item_clsno { get; set; }
        public int item_clsid { get; set; }
        public int item_brand { get; set; }
        public int sup_id { get; set; }
        public string res_item { get; set; }
        public string res_item_subno { get; set; }
        public bool res { get; set; }
        public decimal res_amt { get; set; }
        public decimal yuqty { get; set; }
        public decimal source_price { get; set; }
        public decimal sale_price { get; set; }
        public decimal min_saleprice { get; set; }
        public decimal VipPrice { get; set; }
        public decimal sale_qty { get; set; }
        public decimal subtotal { get; set; }
        public decimal Sourcesubtotal { get; set; }
        public decimal Shareatm { get; set; }
        public decimal deduct_rate { get; set; }
        public string spec_flag { get; set; }
        public string spec_flowid { get; set; }
        public string IsSpecPriceFlag { get; set; } = "1";
        public bool IsSpecAmtFlag { get; set; }
        public decimal SubSpecAmt { get; set; }
        public string CtrlPriceFlag { get; set; }
        public int vip_integral { get; set; }
        public int vip_spec_integral { get; set; }
        public decimal deduct_jf { get; set; }
        public decimal spec_jf { get; set; }
        public int delete { get; set; }
        public bool IsPromotion { get; set; }
        public string fpromote_no { get; set; }
        public string fpromote2_no { get; set; }
        public string fpromote3_no { get; set; }
        public decimal ffav_amt { get; set; }
        public decimal ffav2_amt { get; set; }
        public decimal ffav3_amt { get; set; }
    }
}
