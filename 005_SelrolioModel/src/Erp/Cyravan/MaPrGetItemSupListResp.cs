/*
 * Links an item, branch and barcode to a supplier, with purchase price, SaleWay and StockFlag, all
 * as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemSupListResp
    {
        public string ItemId { get; set; }

        public string BranchId { get; set; }

        public string Barcode { get; set; }

        public string SupId { get; set; }

        public string PurchasePrice { get; set; }

        public string SaleWay { get; set; }

        public string StockFlag { get; set; }
    }
}
