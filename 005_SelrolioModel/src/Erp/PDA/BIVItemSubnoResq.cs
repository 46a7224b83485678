namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 单品商品信息 bi_v_item_subno
    /// </summary>
    public class BIVItemSubnoResq
    {
        public int item_id { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string item_name { get; set; }

        public string unit_no { get; set; }

        public string item_clsid { get; set; }

        public decimal in_price { get; set; }

        public int sup_id { get; set; }
    }
}
