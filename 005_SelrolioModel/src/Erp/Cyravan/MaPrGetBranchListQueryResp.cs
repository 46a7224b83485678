/*
 * Describes one branch from a branch query, with contact, hierarchy and delivery pricing fields.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetBranchListQueryResp
    {
        public string BranchId { get; set; }

        public string BranchName { get; set; }

        public string BranchMan { get; set; }

        public string Address { get; set; }

        public string Tel { get; set; }

        public string DisplayFlag { get; set; }

        public string Property { get; set; }

        public string Dispatching { get; set; }

        public string UpbranchId { get; set; }

        public string LogbranchId { get; set; }

        public string DeliveryPriceClass { get; set; }

         /// <summary>
         /// This is a decimal here, unlike the string of the same name in MaPrGetBranchListResp, so
         /// a non-numeric value cannot be read into it.
         /// </summary>
         public decimal DeliveryPriceDiscount { get; set; }
    }
}
