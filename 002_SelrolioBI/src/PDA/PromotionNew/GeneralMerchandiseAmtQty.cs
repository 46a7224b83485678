/*
 * Price step for ordinary items: the VIP price is applied first, then the stored special price if
 * it is cheaper.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 普通商品 价格\数量\金额处理
    /// </summary>
    public class GeneralMerchandiseAmtQty : MerchandiseAmtQty
    {

        public static GeneralMerchandiseAmtQty Create(SysLogChannel sysLogChannel)
        {
            GeneralMerchandiseAmtQty generalMerchandiseAmtQty
                = new GeneralMerchandiseAmtQty()
                {
                    _sysLogChannel = sysLogChannel,
                    _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel),
                };

            return generalMerchandiseAmtQty;
        }

        /// <summary>
        /// 判断并赋
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(GeneralMerchandise obj)
        {
            CompareWithVipPrice(obj);
            var tempItemPrice = obj.ItemPrice;
            // The special price is compared with ItemPrice after any VIP lowering. SpecPrice
            // always ends up set, to the special price when it is positive and lower and to
            // ItemPrice otherwise.
            if (obj.PosTspecPriceNew != null
                && obj.PosTspecPriceNew.new_saleprice > 0
                && obj.PosTspecPriceNew.new_saleprice < obj.ItemPrice)
            {
                GetSpecialPriceDetailInfoFromDatebase(obj);
                tempItemPrice = obj.SpecPrice;
            }
            obj.SpecPrice = tempItemPrice;
        }
    }
}
