namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 配送单明细 pda_pr_get_delivery_detail
    /// </summary>
    public class IctDeliveryDetail
    {
        public decimal flow_id { get; set; }

        public string sheet_no { get; set; }

        public string item_subno { get; set; }

        public string item_name { get; set; }

        public string item_size { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal actural_price { get; set; }

        public decimal actural_qty { get; set; }

        public decimal sub_amt { get; set; }

        public decimal sale_price { get; set; }
    }
}
