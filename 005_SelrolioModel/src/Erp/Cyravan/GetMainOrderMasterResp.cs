namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 主订单查询响应实体
    /// </summary>
    public class GetMainOrderMasterResp
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 门店代码
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public string Amount { get; set; }
        /// <summary>
        /// CustID
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// 微派通支付
        /// </summary>
        public string PayFlag { get; set; }
        /// <summary>
        /// 订单ID/微派通流水号
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 派送方式
        /// </summary>
        public string DeliveryMode { get; set; }
        /// <summary>
        /// 客人称呼
        /// </summary>
        public string Linkman { get; set; }
        /// <summary>
        /// 客户联系方式
        /// </summary>
        public string ContactTel { get; set; }
        /// <summary>
        /// 客户地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 客户下单时间
        /// </summary>
        public string CreateDate { get; set; }
        /// <summary>
        /// 状态说明
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 客户支付送货费
        /// </summary>
        public string DeliveryDate { get; set; }
        /// <summary>
        /// 微派通会员卡号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 微派通订单ID
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 送货人
        /// </summary>
        public string SendMan { get; set; }
        /// <summary>
        /// 送货人电话
        /// </summary>
        public string PayMent { get; set; }
        /// <summary>
        /// 送货费
        /// </summary>
        public string DeliveryFee { get; set; }
        /// <summary>
        /// 订单总价金额
        /// </summary>
        public string PayAmount { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateDate { get; set; }
        /// <summary>
        /// 票据类型
        /// </summary>
        public string TicketNo { get; set; }
        /// <summary>
        /// 原订单
        /// </summary>
        public string OldSheetNo { get; set; }
        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType { get; set; }
        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
        /// 退货情况
        /// </summary>
        public string Describe { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string Discount { get; set; }
        /// <summary>
        /// 门店订单号
        /// </summary>
        public string MemoOfline { get; set; }
        /// <summary>
        /// 单据打印状态
        /// </summary>
        public string PrintFlag { get; set; }
        /// <summary>
        /// 自寄日期
        /// </summary>
        public string SendDate { get; set; }
        /// <summary>
        /// 商品金额
        /// </summary>
        public string Itemsprice { get; set; }
    }
}
