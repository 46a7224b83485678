namespace LordaTec.Model
{
    /// <summary>
    /// 销售商品明细
    /// </summary>
    public class ItemSellDetailEntry
    {
        public string ItemGuid { get; set; }
        public string itemsubno { get; set; }
        public decimal count { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public string ItemName { get; set; }
        public string ItemClsId { get; set; }
        public string ItemBrandId { get; set; }
        public string ItemSupId { get; set; }
        public string ItemSize { get; set; }
        public string UnitName { get; set; }
        public double UnitFactor { get; set; }
        public string ValuationFlag { get; set; }
        public bool IsFresh { get; set; }
        public bool IsItemBarcodeUnit { get; set; }
        public bool POSVipDiscountFlag { get; set; }
        public double RetailPrice { get; set; }
        public double NoDealRetailPrice { get; set; }
        public double MinRetailPrice { get; set; }
        public double ItemSellprice { get; set; }
        public double ItemQty { get; set; }
        public double ItemPriceSum { get; set; }
        public string ItemPriceStatus { get; set; }
        public string PromotionFlag { get; set; }
        public string PromotionHidden { get; set; }
        public string AllPromotionSheet { get; set; }
        public double PromotionIntegral { get; set; }
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public Item itemObj { get; set; }
    }
}
