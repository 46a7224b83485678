/*
 * Carries an integer customer id and a branch code string.
 */
namespace Selrolio.Model.Erp.PDA
{
    //会员余额支付相关
    public class UnbindingPayAccoutnRequest
    {
        public int CustId { set; get; }
        public string BranchNo { set; get; }
    }
}
