namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 主订单不加密响应实体
    /// </summary>
    public class GetMainOrderDetailResp
    {
        /// <summary>
        /// 订单行号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 订单编码
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 排序序号
        /// </summary>
        public string Sequence { get; set; }
        /// <summary>
        /// 商品货号
        /// </summary>
        public string ItemNo { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public string SaleQty { get; set; }
        /// <summary>
        /// 商品原价
        /// </summary>
        public string SalePrice { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public string SaleAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 门店自编码
        /// </summary>
        public string OfflineItemNo { get; set; }
        /// <summary>
        /// SKU编码
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// SKU名称
        /// </summary>
        public string SkuName { get; set; }
        /// <summary>
        /// 销售实际价格
        /// </summary>
        public string RealPrice { get; set; }
        /// <summary>
        /// 销售实际金额
        /// </summary>
        public string RealAmt { get; set; }
        /// <summary>
        /// 商品子编码
        /// </summary>
        public string ItemSubNo { get; set; }
        /// <summary>
        /// 库存系统
        /// </summary>
        public string StockFactor { get; set; }

        /// <summary>
        /// 原头表单号
        /// </summary>
        public string refundSheetNo { get; set; }
        /// <summary>
        /// 特价优惠金额
        /// </summary>
        public string SpecialsDiscount { get; set; }

        /// <summary>
        /// 折扣+红包金额分摊
        /// </summary>
        public string DisRedAmount { get; set; }
        /// <summary>
        /// 红包+赠送积分 = 折扣+红包金额分摊 + 折扣+积分金额分摊 + 红包+积分金额分摊 + 红包+赠送积分
        /// </summary>
        public string DiscountAndReductionAmount { get; set; }
    }
}
