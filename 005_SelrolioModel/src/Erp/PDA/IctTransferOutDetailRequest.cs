namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨出库单明细 ic_t_transfer_out_detail
    /// </summary>
    public class IctTransferOutDetailRequest
    {
        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal original_price { get; set; }

        public decimal original_qty { get; set; }

        public decimal actual_price { get; set; }

        public decimal actual_qty { get; set; }

        public decimal sub_amt { get; set; }

        public decimal flow_id { get; set; }
    }
}
