namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 零售销售单身 pos_t_saless_detail
    /// </summary>
    public class PosTSalessDetailRequest
    {
        public string sheet_no { get; set; }

        public string flow_id { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public decimal? source_price { get; set; }

        public decimal? sale_price { get; set; }

        public decimal? sale_qty { get; set; }

        public decimal? sale_amt { get; set; }

        public decimal? deduct_rate { get; set; }

        public string spec_flag { get; set; }

        public string spec_flowid { get; set; }

        public string res_item { get; set; }

        public string item_clsno { get; set; }

        public decimal? deduct_amt { get; set; }

        public decimal? deduct_jf { get; set; }

        public decimal? spec_jf { get; set; }

        public decimal? couponDeductionMoneyDouble { get; set; }

        public string fpromote_no { get; set; }

        public string fpromote2_no { get; set; }

        public string fpromote3_no { get; set; }

        public decimal? ffav_amt { get; set; }

        public decimal? ffav2_amt { get; set; }

        public decimal? ffav3_amt { get; set; }
    }
}
