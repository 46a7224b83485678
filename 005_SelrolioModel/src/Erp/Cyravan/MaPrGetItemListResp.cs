/*
 * Item record in an item list. It holds every field of MaPrGetItemInfoExtResp and adds
 * DeliveryPrice, PoolFlag, CtrlStockFlag, ItemType and three VIP price tiers. All values are
 * strings, prices included.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemListResp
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

        public string DeliveryPrice { get; set; }

        public string PoolFlag { get; set; }

        public string CtrlStockFlag { get; set; }

        public string ItemType { get; set; }

        /// <summary>
        /// VipPrice, VipPrice2 and VipPrice3 are three separate price columns, with matching names
        /// in MaPrGetItemUnitListResp and in the Old/New pairs of MaPrGetPriceadjustmentInfoResp.
        /// </summary>
        public string VipPrice { get; set; }
        public string VipPrice2 { get; set; }
        public string VipPrice3 { get; set; }
    }
}
