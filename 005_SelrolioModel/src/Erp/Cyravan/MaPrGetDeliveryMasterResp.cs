/*
 * Header of a delivery sheet: sheet number, BranchNo and DBranchNo, operator, date and
 * ApproveFlag, all as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetDeliveryMasterResp
    {
        public string SheetNo { get; set; }

        public string BranchNo { get; set; }

        public string DBranchNo { get; set; }

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string ApproveFlag { get; set; }
    }
}
