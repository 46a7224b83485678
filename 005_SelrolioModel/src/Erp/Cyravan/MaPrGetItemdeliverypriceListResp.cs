/*
 * One delivery price row for an item at a branch: Type, DeliveryPrice and Discount, all as
 * strings.
 */
using System;

namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemdeliverypriceListResp
    {
        public string ItemId { get; set; }

        public string BranchId { get; set; }

        public string Type { get; set; }

        public string DeliveryPrice { get; set; }

        public string Discount { get; set; }
    }
}
