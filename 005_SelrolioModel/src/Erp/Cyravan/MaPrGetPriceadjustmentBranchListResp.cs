/*
 * Links a price adjustment sheet to one branch id and name.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPriceadjustmentBranchListResp
    {
        public string SheetNo { get; set; }

        public string BranchId { get; set; }

        public string BranchName { get; set; }
    }
}
