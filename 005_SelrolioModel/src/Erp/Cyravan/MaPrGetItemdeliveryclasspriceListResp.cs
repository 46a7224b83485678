/*
 * One delivery price row for an item under a PriceClass: Type, DeliveryPrice, Discount and
 * SysClass, all as strings.
 */
using System;

namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemdeliveryclasspriceListResp
    {
        public string ItemId { get; set; }

        public string PriceClass { get; set; }

        public string Type { get; set; }

        public string DeliveryPrice { get; set; }

        public string Discount { get; set; }

        public string SysClass { get; set; }
    }
}
