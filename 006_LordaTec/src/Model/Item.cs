namespace LordaTec.Model
{
    /// <summary>
    /// 商品档案
    /// </summary>
    public class Item
    {
        public string Id { get; set; }
        public string ItemName { get; set; }
        public string SubName { get; set; }
        public string BarCode { get; set; }
        public string itemsubno { get; set; }
        public string UnitId { get; set; }
        public string UnitName { get; set; }
        public double UnitFactor { get; set; }
        public string ItemSize { get; set; }
        public string DeliverySize { get; set; }
        public string ItemClsId { get; set; }
        public string ItemClsName { get; set; }
        public string ItemBrandId { get; set; }
        public string ItemBrandName { get; set; }
        public string ItemSupId { get; set; }
        public string ParentId { get; set; }
        public double RetailPrice { get; set; }
        public double ViplPrice { get; set; }
        public double BranchPrice { get; set; }
        public double MinRetailPrice { get; set; }
        public double PurchasePrice { get; set; }
        public double ItemSellprice { get; set; }
        public double ItemQty { get; set; }
        public double ItemAmt { get; set; }
        public string ValuationFlag { get; set; }
        public string ItemStatus { get; set; }
        public string POSSalesFlag { get; set; }
        public string POSDiscountFlag { get; set; }
        public bool POSVipDiscountFlag { get; set; }
        public string POSBargainingFlag { get; set; }
        public string POSPresentFlag { get; set; }
        public string IntegralFlag { get; set; }
        public string DisplayObsoleteFlag { get; set; }
        public bool IsItemBarcodeUnit { get; set; }
        public bool IsFresh { get; set; }
        public bool Is_18_CodePrice { get; set; }
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public string promotionsheet { get; set; }
        public string AllPromotionSheet { get; set; }
    }
}
