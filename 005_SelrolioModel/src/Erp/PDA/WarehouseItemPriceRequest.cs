/*
 * Filters by branch and item number; it carries no page size or page index.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 分页读取商品库存及价格
    /// </summary>
    public class WarehouseItemPriceRequest
    {
        public string branchno { get; set; }

        public string itemno { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string sig { get; set; }
    }
}
