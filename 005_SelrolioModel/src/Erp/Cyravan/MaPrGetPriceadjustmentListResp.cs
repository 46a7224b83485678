/*
 * Header of a price adjustment sheet: date, approval flag and date, memo, operator and order man
 * names, ExecuteDate, and Branch with BranchDisplay and BranchDisplayName. All dates are strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPriceadjustmentListResp
    {
        public string SheetNo { get; set; }

        public string OperDate { get; set; }

        public string ApproveFlag { get; set; }

        public string Memo { get; set; }

        public string OperName { get; set; }

        public string ApproveDate { get; set; }

        public string Branch { get; set; }

        public string BranchDisplay { get; set; }

        public string ExecuteDate { get; set; }

        public string OrderManName { get; set; }
        public string BranchDisplayName { get; set; }
    }
}
