namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单体信息实体
    /// </summary>
    public class PostTSalessDetailResp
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
        /// 商品ID
        /// </summary>
        public string ItemNo { get; set; }
        /// <summary>
        /// 子商品码
        /// </summary>
        public string ItemSubno { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public string SourcePrice { get; set; }
        /// <summary>
        /// 打折价
        /// </summary>
        public string SalePrice { get; set; }
        /// <summary>
        /// 销售数量
        /// </summary>
        public string SaleQty { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public string SaleAmt { get; set; }
        /// <summary>
        /// 折扣率
        /// </summary>
        public string DeductRate { get; set; }
        /// <summary>
        /// 赠品标记
        /// </summary>
        public string SpecFlag { get; set; }
        /// <summary>
        /// 源行号
        /// </summary>
        public string SpecFlowId { get; set; }
        /// <summary>
        /// 商品分类
        /// </summary>
        public string ItemClsno { get; set; }
        /// <summary>
        /// 数据源单据号
        /// </summary>
        public string ResItem { get; set; }
    }
}
