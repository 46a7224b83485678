/*
 * Keeps the barcode price: ItemPrice and SourcePrice are set from ResPrice, and the only possible
 * change is the member discount.
 */
namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 18位生鲜条码的打折\特价处理 N
    /// </summary>
    public class FreshMerchandise18PCN : FreshMerchandise18PC
    {
        #region Public Methods

        /// <summary>
        /// 判断并赋
        /// </summary>
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            //下面这些不要做调整，因为使用的促销字段，都来自于3006系列接口，这两个的原价字段应该等于资料库价格
            obj.ItemPrice = obj.ResPrice;
            obj.SourcePrice = obj.ResPrice;
            // The discount applies only when YhFlag is "1", SaleWay is "0" and VipDiscount lies
            // strictly between 0 and 1. For example, price 5.00 and amount 6.25 at 0.9 become 4.50
            // and 5.625.
            if (obj.YhFlag == "1")
                if (obj.SaleWay == "0")
                
                    if (obj.VipDiscount > 0 && obj.VipDiscount < 1)//会员优惠大于0,小于1
                    {
                        obj.ResPrice = obj.ResPrice * obj.VipDiscount;
                        obj.ResAmt = obj.ResAmt * obj.VipDiscount;
                        obj.ItemPrice = obj.ResPrice;
                        obj.SourcePrice = obj.ResPrice;
                    }
        }

        #endregion Public Methods
    }
}
