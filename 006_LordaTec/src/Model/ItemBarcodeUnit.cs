namespace LordaTec.Model
{
    /// <summary>
    /// 商品条码包装
    /// </summary>
    public class ItemBarcodeUnit
    {
        public string Id { get; set; }
        public string BarCode { get; set; }
        public string BarCodeName { get; set; }
        public string UnitId { get; set; }
        public string UnitName { get; set; }
        public double UnitFactor { get; set; }
        public double RetailPrice { get; set; }
        public double BranchPrice { get; set; }
        public double MinRetailPrice { get; set; }
        public double VipPrice { get; set; }
        public double VipPrice2 { get; set; }
        public double VipPrice3 { get; set; }
        public double VipPrice4 { get; set; }
        public double VipPrice5 { get; set; }
        public string IntegralFlag { get; set; }
    }
}
