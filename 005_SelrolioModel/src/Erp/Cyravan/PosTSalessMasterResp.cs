namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单头信息实体
    /// </summary>
    public class PosTSalessMasterResp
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
        ///会员卡号
        /// </summary>
        public string VipNo { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public string SaleAmt { get; set; }
        /// <summary>
        /// 营业员
        /// </summary>
        public string CashierNo { get; set; }
        /// <summary>
        /// 销售日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 机号
        /// </summary>
        public string CashNo { get; set; }
        /// <summary>
        /// 上传标记
        /// </summary>
        public string UpFlag { get; set; }
        /// <summary>
        /// 备注（例如：盘点中 等等）
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 销售方式
        /// </summary>
        public string SaleWay { get; set; }
        /// <summary>
        /// 源销售单号
        /// </summary>
        public string SourceSheetNo { get; set; }
    }
}
