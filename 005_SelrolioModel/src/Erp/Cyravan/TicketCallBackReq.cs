namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 小票回调
    /// </summary>
    public class TicketCallBackReq
    {
        /// <summary>客户</summary>
        public int CustId { get; set; }

        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>门店</summary>
        public string BranchId { get; set; }

        /// <summary>抹零码1 略过标识0</summary>
        public string UpFlag { get; set; }

        /// <summary>总金额</summary>
        public string TotalAmt { get; set; }

        /// <summary>支付使用的订单类型(0 小票 1 快捷收款 2抹零码 3 O2O)</summary>
        public int UsedType { get; set; }

        /// <summary>支付状态（1代表尝试支付2：代表支付成功0：代表未知或者异常）</summary>
        public string PayStatus { get; set; }

        /// <summary>支付单号</summary>
        public string OrderNo { get; set; }

        /// <summary>通知状态码</summary>
        public string Status { get; set; }

        /// <summary>通知描述</summary>
        public string Msg { get; set; }
    }
}
