namespace Selrolio.Model.Erp.Cyravan
{ 
    /// <summary>
    /// 查询商品库存请求
    /// </summary>
    public class MaPrReportItemstockReq : BaseReq
    {
        /// <summary>商品编号</summary>
        public string ItemId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchId { get; set; }

        /// <summary>商品大类编码</summary>
        public string ItemClsId { get; set; }

        /// <summary>供应商编码</summary>
        public string SupNo { get; set; }
        /// <summary>商品编号</summary>

        public string ItemIdTemp { get; set; }

        /// <summary>每页行数</summary>
        public string PageSize { get; set; }

        /// <summary>条码</summary>
        public string Barcode { get; set; }

        /// <summary>商品品牌</summary>
        public string ItemBrand { get; set; }

        /// <summary>商品状态</summary>
        public string Status { get; set; }

        /// <summary>机房</summary>
        public string Computer { get; set; }

        /// <summary>库存清零</summary>
        public string StockQty { get; set; }
    }
}
