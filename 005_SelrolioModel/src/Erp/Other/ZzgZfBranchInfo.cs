/*
 * Branch number and name plus a d_branchno string, all unprocessed.
 */
namespace Selrolio.Model.Erp.Other
{
   public class ZzgZfBranchInfo
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string d_branchno { get; set; }
    }

}
