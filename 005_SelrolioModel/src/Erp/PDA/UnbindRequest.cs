/*
 * Identifies a user to unbind by customer, product type, branch and user number.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class UnbindRequest
    {
        public int custid { get; set; }

        public int producttype { get; set; }

        public string branchno { get; set; }

        public string userno { get; set; }

        public string sig { get; set; }
    }
}
