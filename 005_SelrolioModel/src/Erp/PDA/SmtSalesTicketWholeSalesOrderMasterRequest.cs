/*
 * Header of a wholesale order request; the amounts, the date and the flag travel as strings, and
 * Memo alone is in Pascal case, so its serialized name differs in case from the rest.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SmtSalesTicketWholeSalesOrderMasterRequest
    {
        public virtual string sheet_no { get; set; }
        public virtual string branch_no { get; set; }
        public virtual string cust_no { get; set; }
        public virtual string oper_id { get; set; }
        public virtual string oper_date { get; set; }
        public virtual string order_man { get; set; }
        public virtual string total_amt { get; set; }

        public virtual string up_flag { get; set; }
        public virtual string Memo { get; set; }
    }
}
