/*
 * Names the branch to count and carries a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 读取商品总数
    /// </summary>
    public class WarehouseItemPriceCountRequest
    {
        public string branch_no { get; set; }

        public string sig { get; set; }
    }
}
