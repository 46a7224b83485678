/*
 * Header row of a delivery return receiving list, with the same fields in the same order as
 * MaPrGetDeliveryReturnListResp: sheet, branch and Db branch pairs, supplier, customer, order and
 * operator ids, date, total, approval flag, status, voucher number and memo. Every value is a
 * string.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetDeliveryReturnReceivingListResp
    {
        public string SheetNo { get; set; }

        public string BranchId { get; set; }

        public string BranchName { get; set; }

        public string BranchIdDb { get; set; }

        public string BranchNameDb { get; set; }

        public string SupNo { get; set; }

        public string SupName { get; set; }

        public string CustNo { get; set; }

        public string CustName { get; set; }

        public string OrderMan { get; set; }

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string TotalAmt { get; set; }

        public string ApproveFlag { get; set; }

        public string Status { get; set; }

        public string VoucherNo { get; set; }

        public string Memo { get; set; }
    }
}
