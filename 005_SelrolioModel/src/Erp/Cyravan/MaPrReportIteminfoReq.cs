namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询商品检索请求
    /// </summary>
    public class MaPrReportIteminfoReq : BaseReq
    {
        /// <summary>商品编号</summary>
        public string ItemId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchId { get; set; }

        /// <summary>条码</summary>
        public string Barcode { get; set; }
    }
}
