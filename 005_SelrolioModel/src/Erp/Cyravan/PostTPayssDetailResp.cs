namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 支付流水响应实体
    /// </summary>
    public class PostTPayssDetailResp
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 流水行号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 付款金额
        /// </summary>
        public string PayAmt { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string CoinNo { get; set; }
        /// <summary>
        /// 交易渠道
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TradeNo { get; set; }
        /// <summary>
        /// 补贴标记
        /// </summary>
        public string FreeFlag { get; set; }
    }
}
