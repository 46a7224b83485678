/*
 * Single-item promotions: BA loads a discount record using ItemPrice, and AB loads a special-price
 * record without it.
 */
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>用于单品折扣的参照类</summary>
    public class SingleDiscountReqItem : BasePromotionReqItem
    {
        /// <summary>获取该商品的促销价格</summary>
        public override void GetPromotionPrice(AbsMerchandise merchandise)
        {
            merchandise.PosTspecPriceNew = _saleOrderDI.GetSingleDiscountPrice(merchandise.BranchId, merchandise.ItemSubNo1, merchandise.ItemId, merchandise.ItemPrice);
        }
    }

    /// <summary>用于单品特价（ab）的参照类</summary>
    public class SingleSpecialPriceReqItem : BasePromotionReqItem
    {
        /// <summary>BI层获取该商品的促销价格</summary>
        public override void GetPromotionPrice(AbsMerchandise merchandise)
        {
            // Whatever the lookup returns, including null, replaces any record stored on the
            // merchandise earlier.
            merchandise.PosTspecPriceNew = _saleOrderDI.GetSingleSpecialPrice(merchandise.BranchId, merchandise.ItemSubNo1, merchandise.ItemId);
        }
    }
}
