/*
 * Carries one item row of a purchase bill response: item identity, units, several quantities,
 * supplier and last purchase price, all held as strings that callers must parse themselves. Each
 * row also holds a list of GetFreashPrBillPurchaseBillResp2 entries in ItemExtInfo.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    public class GetFreashPrBillPurchaseBillResp3
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string UnitNo { get; set; }
        public string StockQty { get; set; }
        public string RequestQty { get; set; }
        public string YPurchaseQty { get; set; }
        public string PurchaseQty { get; set; }
        public string ReceiveQty { get; set; }
        public string StatusName { get; set; }
        public string SupId { get; set; }
        public string SupName { get; set; }
        public string LastPurchasePrice { get; set; }
        public string StockUnitNo { get; set; }
        public string SaleQty { get; set; }
        public string PyStr { get; set; }
        public string DeliverQty { get; set; }
        /// <summary>
        /// A public field rather than a property, so a serializer set to map only properties skips
        /// it; it starts as an empty list and stays non-null unless null is assigned.
        /// </summary>
        public List<GetFreashPrBillPurchaseBillResp2> ItemExtInfo = new List<GetFreashPrBillPurchaseBillResp2>();
        public string PsSpec { get; set; }
        public string UnitFactor { get; set; }
        public string PurchaseFlag { get; set; }
        public string ReceiveFlag { get; set; }
        public string UnitTareQty { get; set; }
    }
}
