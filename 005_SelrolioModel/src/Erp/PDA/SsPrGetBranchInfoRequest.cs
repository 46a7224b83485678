/*
 * Carries only the branch number whose information is requested.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetBranchInfoRequest
    {
        public string BranchNo { get; set; }
    }
}
