/*
 * Price step for five-character fresh items: the VIP price is applied first, then the stored
 * special price if it is cheaper.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 5位生鲜的价格\数量\金额处理
    /// </summary>
    public class FreshMerchandise5AmtQty : MerchandiseAmtQty
    {
        public static FreshMerchandise5AmtQty Create(SysLogChannel sysLogChannel)
        {
            FreshMerchandise5AmtQty freshMerchandise5AmtQty
                = new FreshMerchandise5AmtQty()
                {
                    _sysLogChannel = sysLogChannel,
                    _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel),
                };

            return freshMerchandise5AmtQty;
        }

        /// <summary>
        /// 判断并赋
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise5 obj)
        {
            CompareWithVipPrice(obj);
            var tempItemPrice = obj.ItemPrice;
            // The special price is compared with ItemPrice after the VIP step. Example: ItemPrice
            // 10 and VIP 9 give 9; a special of 8.50 sets SpecPrice 8.50, while a special of 9.50
            // leaves SpecPrice at 9.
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
