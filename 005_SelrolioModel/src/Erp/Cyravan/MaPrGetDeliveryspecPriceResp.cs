/*
 * One special delivery price row for an item, branch and barcode: SpecialType, SpePrice, discount,
 * a StartDate to EndDate window, unit and factor, approval date and MinQty. The dates and
 * quantities are strings, so any window or minimum check needs parsing first.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetDeliveryspecPriceResp
    {
        public string ItemId { get; set; }

        public string BranchId { get; set; }

        public string Barcode { get; set; }

        public string SpecialType { get; set; }

        public string SpePrice { get; set; }

        public string Discount { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string UnitNo { get; set; }

        public string UnitFactor { get; set; }

        public string ApproveDate { get; set; }

        public string MinQty { get; set; }

    }
}
