/*
 * Plain holder for one branch row: integer Id, branch number, name and status text.
 */
namespace Selrolio.Model.Erp.Other
{
    public class AccountGrantJoinInfo
    {
        public int Id { get; set; }
        public string BranchId { get; set; }
        public string BranchName { get; set; }
        public string Status { get; set; }
    }
}
