/*
 * Header of a fast stocktaking sheet: sheet number, branch id and name, operator id and name,
 * date, approval flag, and ItemDeptno with its name, all as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetFaststocktakingListResp
    {
        public string SheetNo { get; set; }

        public string BranchId { get; set; }

        public string BranchName { get; set; }

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string ApproveFlag { get; set; }

        public string OperName { get; set; }

        public string ItemDeptno { get; set; }

        public string ItemDeptName { get; set; }
    }
}
