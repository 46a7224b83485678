namespace LordaTec.Model
{
    /// <summary>
    /// 商品促销价格记录
    /// </summary>
    public class ItemrecordModel
    {
        public double ItemPrice { get; set; }
        public double ItemQuantity { get; set; }
        /// <summary>
        /// 促销单号，无促销时为空串（调用方直接取Length）
        /// </summary>
        public string PromotionSheetId { get; set; } = string.Empty;
        public string AllPromotionSheetId { get; set; } = string.Empty;
        public double PromotionIntegral { get; set; }
        public bool IsVipPrice { get; set; }
    }
}
