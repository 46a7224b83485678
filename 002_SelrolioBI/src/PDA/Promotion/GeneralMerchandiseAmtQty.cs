/*
 * Builds a price comparer for ordinary merchandise that is bound to a log channel and its
 * data-access object. After the VIP comparison, it settles SpecPrice on the lower of the item
 * price and an available special price.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    public class GeneralMerchandiseAmtQty : MerchandiseAmtQty
    {
        public static GeneralMerchandiseAmtQty Create(SysLogChannel sysLogChannel)
        {
            return new GeneralMerchandiseAmtQty()
            {
                _sysLogChannel = sysLogChannel,
                _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel),
            };
        }

        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(GeneralMerchandise obj)
        {
            CompareWithVipPrice(obj);
            var lowestPrice = obj.ItemPrice;
            // The special-price details are fetched only when a record exists and its new price is
            // strictly below ItemPrice. An equal price keeps ItemPrice.
            if (obj.PosTspecPriceNew != null && obj.PosTspecPriceNew.new_saleprice < obj.ItemPrice)
            {
                GetSpecialPriceDetailInfoFromDatebase(obj);
                // This takes whatever SpecPrice holds after the detail lookup.
                lowestPrice = obj.SpecPrice;
            }
            obj.SpecPrice = lowestPrice;
        }
    }
}
