using System;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 小票表（支付表）
    /// </summary>
    public class MaTSalesTicketPay
    {
        /// <summary>App唯一ID</summary>

        public string AppUniqueNo { get; set; }
        /// <summary>客户</summary>

        public int CustId { get; set; }

        /// <summary>门店</summary>
        public string BranchId { get; set; }

        /// <summary>单据编号</summary>
        public string Sheetno { get; set; }

        /// <summary>ERP单据编号</summary>
        public string ErpSheetNo { get; set; }

        /// <summary>支付状态（1代表尝试支付2：代表支付成功0：代表未知或者异常）</summary>
        public int PayStatus { get; set; }
        /// <summary>支付交易号</summary>

        public string TradeNo { get; set; }

        /// <summary>支付方式</summary>
        public string PayWay { get; set; }

        /// <summary>支付金额</summary>
        public decimal PayAmount { get; set; }

        /// <summary>创建时间</summary>
        public DateTime CreateDate { get; set; }

        /// <summary>支付时间</summary>
        public DateTime PayDate { get; set; }
        /// <summary>WCF是否推送成功</summary>

        public int WcfPushFlag { get; set; }
        /// <summary>WCF推送后结果</summary>

        public string WcfPushResult { get; set; }

        /// <summary>支付使用的订单类型(0 小票 1 快捷收款 2抹零码 3 O2O)</summary>
        public int UsedType { get; set; }
    }
}
