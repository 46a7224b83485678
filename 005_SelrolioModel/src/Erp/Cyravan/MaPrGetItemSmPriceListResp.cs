/*
 * One sales price for an item and subno under a PriceClass, all held as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemSmPriceListResp
    {
        public string ItemId { get; set; }

        public string PriceClass { get; set; }

        public string SalesPrice { get; set; }

        public string ItemSubno { get; set; }
    }
}
