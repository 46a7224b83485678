namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 会员积分支付请求
    /// </summary>
    public class MaPrVipIntegralPayReq : BaseReq
    {
        /// <summary>卡号</summary>
        public string CardNo { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>收银员编码</summary>
        public string CashierNo { get; set; }

        /// <summary>抵扣积分</summary>
        public decimal DeductJf { get; set; }

        /// <summary>单据编号</summary>
        public string OrderNo { get; set; }

        /// <summary>销售方式</summary>
        public string SaleWay { get; set; }

        /// <summary>销售金额</summary>
        public decimal SaleAmount { get; set; }

        /// <summary>支付金额</summary>
        public decimal? PayAmount { get; set; }

        /// <summary>总部修改 0 非总部修改 1 总部修改</summary>
        public string IsHqFlag { get; set; } = "0";
    }
}
