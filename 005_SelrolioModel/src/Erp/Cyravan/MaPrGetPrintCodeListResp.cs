/*
 * Header of a print code sheet: sheet number, branch and Db branch pairs, operator id, date, memo
 * and approval flag, all as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPrintCodeListResp
    {
        public string SheetNo { get; set; }

        public string BranchId { get; set; }

        public string BranchName { get; set; }

        public string BranchIdDb { get; set; }

        public string BranchNameDb { get; set; }

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string Memo { get; set; }

        public string ApproveFlag { get; set; }
    }
}
