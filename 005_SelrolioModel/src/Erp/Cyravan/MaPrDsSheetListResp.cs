/*
 * One sheet-list row with branch, audit and supplier fields; every value, OperDate included, is a
 * string that the caller must parse.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrDsSheetListResp
    {
        public string SheetNo { get; set; }

        public string BranchNo { get; set; }

        public string BranchName { get; set; }

        public string AuditOper { get; set; }

        public string AuditFlag { get; set; }

        public string SupcustId { get; set; }

        public string OperDate { get; set; }
    }
}
