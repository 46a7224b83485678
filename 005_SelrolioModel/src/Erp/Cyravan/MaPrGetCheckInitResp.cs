/*
 * Holds one check-initialisation row: sheet number, OperRange with its name and check class,
 * department, CheckCls, branch, UseFlag and date, all as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetCheckInitResp
    {
        public string SheetNo { get; set; }

        public string OperRange { get; set; }

        public string DeptNo { get; set; }

        public string CheckCls { get; set; }

        public string CheckBranchId { get; set; }

        public string UseFlag { get; set; }

        public string OperDate { get; set; }

        public string BranchName { get; set; }

        public string OperRangeName { get; set; }
        public string OperRangeCheckCls { get; set; }
    }
}
