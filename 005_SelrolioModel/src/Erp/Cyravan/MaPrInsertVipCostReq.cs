namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存会员消费请求
    /// </summary>
    public class MaPrInsertVipCostReq : BaseReq
    {
        /// <summary>卡号</summary>
        public string CardNo { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>收银员编码</summary>
        public string CashierNo { get; set; }

        /// <summary>消费金额</summary>
        public decimal PayAmt { get; set; }

        /// <summary>单据编号</summary>
        public string OrderNo { get; set; }

        /// <summary>账户余额（加密）</summary>
        public string EncryptBalance { get; set; }

        /// <summary>销售方式</summary>
        public string SaleWay { get; set; }
    }
}
