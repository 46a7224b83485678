/*
 * Holds one line of a combination pricing request, pairing an item sub number and count with
 * branch and vip context.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class CombinationReq
    {
        public string itemsubno { get; set; }

        public decimal count { get; set; }

        public decimal innerprice { get; set; }

        public string branchno { get; set; }

        public string vipno { get; set; }

        public bool itemstatus { get; set; }
    }
}
