/*
 * Header and line rows of a transfer between branches, sent together in TransferRequestRequest.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class TransferRequestMaster
    {
        public string sheet_no { get; set; }
        public string in_branch_no { get; set; }
        public string out_branch_no { get; set; }
        public string oper_id { get; set; }
        public string oper_date { get; set; }
        public decimal total_amt { get; set; }
        /// <summary>
        /// up_flag is a decimal here, while approve_flag is a string.
        /// </summary>
        public decimal up_flag { get; set; }
        public string approve_flag { get; set; }
    }
    public class TransferRequestDetail
    {
        public decimal flow_id { get; set; }
        public string sheet_no { get; set; }
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public decimal unit_factor { get; set; }
        public decimal actural_price { get; set; }
        public decimal actural_qty { get; set; }
        /// <summary>
        /// sub_amt is stored as given and is not derived from actural_price and actural_qty.
        /// </summary>
        public decimal sub_amt { get; set; }
    }
}
