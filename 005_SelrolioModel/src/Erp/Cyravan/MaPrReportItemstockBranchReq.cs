namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询商品库存请求
    /// </summary>
    public class MaPrReportItemstockBranchReq : BaseReq
    {
        /// <summary>商品编号</summary>
        public string ItemId { get; set; }

        /// <summary>操作员编码</summary>
        public string OperId { get; set; }

        /// <summary>条码</summary>
        public string Barcode { get; set; }
    }
}
