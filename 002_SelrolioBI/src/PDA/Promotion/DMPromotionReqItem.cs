/*
 * Loads the item's "AA" promotion record, looked up by branch id, ItemSubNo1 and item id, into the
 * merchandise's PosTspecPriceNew.
 */
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>用于促销价（DM）的参照类</summary>
    public class DMPromotionReqItem : BasePromotionReqItem
    {
        /// <summary>获取数据库中的促销价格</summary>
        public override void GetPromotionPrice(AbsMerchandise merchandise)
        {
            merchandise.PosTspecPriceNew = _saleOrderDI.GetSpecPrice(merchandise.BranchId, merchandise.ItemSubNo1, merchandise.ItemId, "AA");
        }
    }
}
