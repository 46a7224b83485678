namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// DWT支付方式枚举
    /// </summary>
    public static class CYRAVANPayWayEnum
    {
        /// <summary>
        /// 享钱支付
        /// </summary>
        public const string xddPayName = "享钱支付";
        /// <summary>
        /// 现金支付
        /// </summary>
        public const string cashPayName = "现金支付";
        /// <summary>
        /// 会员卡
        /// </summary>
        public const string vipPayName = "会员卡";
        /// <summary>
        /// 优惠券
        /// </summary>
        public const string couponPayName = "优惠券";
        /// <summary>
        /// 整单折让
        /// </summary>
        public const string discountPayName = "整单折让";
        /// <summary>
        /// 积分支付
        /// </summary>
        public const string integralPayName = "积分支付";
        /// <summary>
        /// 其他支付
        /// </summary>
        public const string otherPayName = "其他支付";
        /// <summary>
        /// 自动抹零
        /// </summary>
        public const string roundPayName = "自动抹零";
    }
}
