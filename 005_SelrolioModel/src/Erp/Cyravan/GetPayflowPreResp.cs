namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// DWT获取支付信息响应实体
    /// </summary>
    public class GetPayflowPreResp
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 支付的行号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public string PayAmount { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 代币编码
        /// </summary>
        public string CoinNo { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// 交易渠道
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 单据号码(如优惠券，则填写优惠券secret码)
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 发生（付款金额/代币数量/扣券面值）
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// 享钱交易号码
        /// </summary>
        public string XddTradeNo { get; set; }
    }
}
