/*
 * One customer price row keyed by item, branch and customer; the price type, price, discount and
 * unit arrive as unparsed strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetCustpriceListResp
    {
        public string ItemId { get; set; }

        public string BranchId { get; set; }

        public string CustId { get; set; }

        public string PriceType { get; set; }

        public string CustPrice { get; set; }

        public string Discount { get; set; }

        public string UnitNo { get; set; }

    }
}
