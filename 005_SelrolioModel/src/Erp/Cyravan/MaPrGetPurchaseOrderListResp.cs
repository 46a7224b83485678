/*
 * Header of a purchase order in a list: sheet, branch, supplier, order man, operator, dates,
 * total, status, approval flag, names and memo.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPurchaseOrderListResp
    {
        public string SheetNo { get; set; }

        public string BranchId { get; set; }

        public string SupNo { get; set; }

        public string OrderMan { get; set; }

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string ValidDate { get; set; }

        public string TotalAmt { get; set; }

        /// <summary>
        /// Status is a string here, while PartStatus is an int and MaPrGetPurchaseOrderOrilistResp
        /// types its Status as int, so mapping between them needs conversion.
        /// </summary>
        public string Status { get; set; }

        public string SupName { get; set; }

        public string ApproveFlag { get; set; }

        public string BranchName { get; set; }

        public string OrderManName { get; set; }

       
        public string Memo { get; set; }

        public int PartStatus { get; set; }

    }
}
