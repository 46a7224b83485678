namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单支付明细信息
    /// </summary>
    public class MaTPayssDetailReq
    {
        public string SheetNo { get; set; }
        public string PayWay { get; set; }
        public string PayName { get; set; }
        public decimal PayAmt { get; set; }
        public string CoinNo { get; set; }
        public string SellWay { get; set; }
        public string TradeNo { get; set; }
        public string FreeFlag { get; set; }
        public string DeductJf { get; set; }
        public string vip_no { get; set; }
        public string userId { get; set; }
        public string CardSource { get; set; }
        public string ZTPwd { get; set; }
        public decimal UserAmount { get; set; }
        public decimal PlatformDiscountAmount { get; set; }
        public string PlatformDiscountAmountDesc { get; set; }
        public decimal ShopAmount { get; set; }
        public decimal ShopDiscountAmount { get; set; }
        public string ShopDiscountAmountDesc { get; set; }
    }
}
