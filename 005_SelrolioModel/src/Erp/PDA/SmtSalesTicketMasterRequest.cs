namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售单主表 sm_t_sales_ticket_master
    /// </summary>
    public class SmtSalesTicketMasterRequest
    {
        public string sheet_no { get; set; }

        public string voucher_no { get; set; }

        public string branch_no { get; set; }

        public string cust_no { get; set; }

        public decimal discount { get; set; }

        public decimal real_amt { get; set; }

        public decimal total_amt { get; set; }

        public decimal paid_amt { get; set; }

        public string oper_id { get; set; }

        public string oper_date { get; set; }

        public string sale_man { get; set; }

        public string up_flag { get; set; }

        public string memo { get; set; }
    }
}
