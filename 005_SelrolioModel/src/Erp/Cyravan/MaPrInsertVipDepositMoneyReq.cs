namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存会员充值请求
    /// </summary>
    public class MaPrInsertVipDepositMoneyReq:BaseReq
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string card_no { set; get; }
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { set; get; }

        /// <summary>
        /// 收银员编码
        /// </summary>
        public string cashier_no { set; get; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal pay_amt { set; get; }

        /// <summary>
        /// Decimal with no default, so an unset value is 0 rather than null. Nothing in this class
        /// ties it to pay_amt or zs_amt; each of the three is set on its own.
        /// </summary>
        public decimal cz_amt { set; get; }

        /// 赠送金额
        public decimal zs_amt { set; get; }
        /// <summary>
        /// 支付方式 XJZF 现金支付 WXZF 微信支付,ZFBZF 支付宝支付,LLZF 联联卡支付,FWPZF 翻卧拍支付,BFXFQZF 百福享支付,YHKZF 银行卡支付,TEMAIZF  特卖支付,DZQZF 抵用券支付（赠送卡与充值卡比例）,CJZF 储蓄卡支付（充值卡与本金比例）
        /// </summary>
        public string pay_way { set; get; }

        /// <summary>
        /// 交易单号
        /// </summary>
        public string order_no { set; get; }

        /// <summary>
        /// 营业员
        /// </summary>
        public string cler_no { set; get; }

        /// <summary>
        /// 充值流水
        /// </summary>
        public string czsuit_no { set; get; }

        /// <summary>
        /// Plain text; this class applies no format or check to it.
        /// </summary>
        public string DataSign { set; get; }
        /// <summary>
        /// This is a string, while MaTSalesTicketPay.CreateDate is a DateTime, so moving a value
        /// between them needs an explicit conversion.
        /// </summary>
        public string CreateDate { set; get; }
        /// <summary>
        /// 交易流水号(汇款预览单号)
        /// </summary>
        public string TradeNo { set; get; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { set; get; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { set; get; }
        /// <summary>
        /// 收银流水
        /// </summary>
        public string cash_no { set; get; }
        /// <summary>
        /// 账户余额（加密）
        /// </summary>
        public string encryptBalance { set; get; }
        /// <summary>
        /// 0 代表app收银员，1 代表erp收银员
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// 卡来源类型（0：收费宝 1：visa 2：mastercard 3：万事达 4：银联）
        /// </summary>
        public string CardSource { set; get; }
    }
}
