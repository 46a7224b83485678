/*
 * Holds a BranchNo and BranchName pair, both as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class GetFreashPrBillPurchaseBillResp4
    {
        public string BranchNo { get; set; }
        public string BranchName { get; set; }
    }
}
