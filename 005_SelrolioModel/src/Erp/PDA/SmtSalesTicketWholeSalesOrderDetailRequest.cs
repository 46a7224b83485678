namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售单明细 sm_t_sales_ticket_detail
    /// </summary>
    public class SmtSalesTicketWholeSalesOrderDetailRequest
    {
        public string sheet_no { get; set; }

        public string flow_id { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public decimal actural_price { get; set; }

        public decimal actural_qty { get; set; }

        public decimal sub_amt { get; set; }
    }
}
