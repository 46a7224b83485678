/*
 * Extended item record: id, barcode, name and subname, class, brand, department, size, unit,
 * purchase, sales and retail prices, supplier, PyStr, shelf, FreshFlag and LifecycleFlag. These
 * are the first seventeen fields of MaPrGetItemListResp, in the same order. Prices are strings and
 * must be parsed before use.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemInfoExtResp
    {
        public string ItemId { get; set; }

        public string Barcode { get; set; }

        public string Name { get; set; }

        public string SubName { get; set; }

        public string ItemClsId { get; set; }

        public string ItemBrand { get; set; }

        public string ItemDeptno { get; set; }

        public string ItemSize { get; set; }

        public string UnitNo { get; set; }

        public string PurchasePrice { get; set; }

        public string SalesPrice { get; set; }

        public string RetailPrice { get; set; }

        public string SupNo { get; set; }

        public string PyStr { get; set; }

        public string ShelfName { get; set; }

        public string FreshFlag { get; set; }

        public string LifecycleFlag { get; set; }
    }
}
