namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨入库单明细 ic_t_transfer_in_detail
    /// </summary>
    public class IctTransferInDetailRequest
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
    }
}
