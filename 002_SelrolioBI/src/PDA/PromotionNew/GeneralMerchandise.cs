/*
 * Merchandise subtype that Create builds for ordinary items. It stores the given barcode as
 * ItemSubNo and hands lowest-price selection to GeneralMerchandiseAmtQty, created with its log
 * channel.
 */
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 普通商品状态3
    /// </summary>
    public class GeneralMerchandise : AbsMerchandise
    {
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            GeneralMerchandiseAmtQty.Create(_sysLogChannel).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        public override void GetRealItemSubNo(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
}
