namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售单明细 sm_t_sales_ticket_detail
    /// </summary>
    public class SmtSalesTicketDetailRequest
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

        public string old_flowId { get; set; }

        public string flow_id { get; set; }

        public decimal presentcount { get; set; }
    }
}
