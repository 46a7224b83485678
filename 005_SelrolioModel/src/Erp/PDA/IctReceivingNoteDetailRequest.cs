namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收货单明细 ic_t_receiving_note_detail
    /// </summary>
    public class IctReceivingNoteDetailRequest
    {
        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal orginal_price { get; set; }

        public decimal orginal_qty { get; set; }

        public decimal actual_price { get; set; }

        public decimal actual_qty { get; set; }

        public decimal sub_amt { get; set; }

        public string old_flowId { get; set; }

        public string product_date { get; set; }

        public decimal flow_id { get; set; }
    }
}
