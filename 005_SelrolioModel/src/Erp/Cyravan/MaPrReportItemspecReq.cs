namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询商品信息请求（含数量金额汇总）
    /// </summary>
    public class MaPrReportItemspecReq : BaseReq
    {
        /// <summary>商品编号</summary>
        public string ItemId { get; set; }

        /// <summary>操作员编码</summary>
        public string OperId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchId { get; set; }
    }
}
