/*
 * Purchase order header for an Orilist listing, with the same first twelve fields as
 * MaPrGetPurchaseOrderListResp but no OrderManName, Memo or PartStatus.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPurchaseOrderOrilistResp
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
        /// Status is an int here, unlike the string in the list variant.
        /// </summary>
        public int Status { get; set; }

        public string SupName { get; set; }

        public string ApproveFlag { get; set; }

        public string BranchName { get; set; }

        
    }
}
