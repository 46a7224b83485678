namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品库存及价格参数
    /// </summary>
    public class GetItemStockInfoReq : BaseReq
    {
        /// <summary>门店编码</summary>
        public string BranchId { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }
    }
}
