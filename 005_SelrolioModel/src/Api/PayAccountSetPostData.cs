namespace Selrolio.Model.Api
{
    /// <summary>
    /// 支付账户设置实体
    /// </summary>
    public class PayAccountSetPostData
    {
        /// <summary>
        /// 微信支付设置ID
        /// </summary>
        public string PayId { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 门店Id
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 微信商户账号
        /// </summary>
        public string MchId { get; set; }
        /// <summary>
        /// 微信商户简称
        /// </summary>
        public string MchCode { get; set; }
        /// <summary>
        /// 微信商户支付密钥
        /// </summary>
        public string MchKey { get; set; }
        /// <summary>
        /// 退款密码
        /// </summary>
        public string RefundPwd { get; set; }
        /// <summary>
        /// 默认1，去掉财付通
        /// </summary>
        public string IsDefault { get; set; }
    }

    /// <summary>
    /// 支付账户实体和logo实体
    /// </summary>
    public class PayAccountSetPostDataAndLogo:PayAccountSetPostData
    {
        /// <summary>
        /// 享钱Logo地址
        /// </summary>
        public string CustLogo { get; set; }
    }
}
