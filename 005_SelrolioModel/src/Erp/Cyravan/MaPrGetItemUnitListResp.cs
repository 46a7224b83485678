/*
 * One unit of an item: barcode, UnitFactor, unit, and its sales, retail, purchase and three VIP
 * prices. All are strings, so the factor and prices must be parsed before any conversion.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemUnitListResp
    {
        public string ItemId { get; set; }

        public string Barcode { get; set; }

        public string UnitFactor { get; set; }

        public string UnitNo { get; set; }

        public string SalesPrice { get; set; }

        public string RetailPrice { get; set; }

        public string PurchasePrice { get; set; }

        public string VipPrice { get; set; }
        public string VipPrice2 { get; set; }
        public string VipPrice3 { get; set; }
    }
}
