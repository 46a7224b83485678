/*
 * Item request by member, branch and item sub-number, with a decimal Count, innerprice and a
 * canreduce flag.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class CombinationReq2
    {
        public string VipNo { get; set; }

        public string BranchNo { get; set; }

        public string ItemSubNo { get; set; }

        public decimal Count { get; set; }

        public decimal innerprice { get; set; }

        public bool canreduce { get; set; }
    }
}
