namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 要货单明细 pda_pr_get_transfer_request_detail
    /// </summary>
    public class CotTransferRequestDetail
    {
        public decimal flow_id { get; set; }

        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal actural_price { get; set; }

        public decimal actural_qty { get; set; }

        public decimal sub_amt { get; set; }
    }
}
