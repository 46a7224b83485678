/*
 * Shared price helpers for the AmtQty strategies, holding the log channel and SaleOrderDI that
 * their Create methods fill in.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    public class MerchandiseAmtQty
    {
        protected SysLogChannel _sysLogChannel;

        protected SaleOrderDI _saleOrderDI = null;

        public void CompareWithVipPrice(AbsMerchandise obj)
        {
            // The VIP price is fetched for the item's SaleWay only when YhFlag is "1", and it
            // replaces ItemPrice only when it is lower.
            if (obj.YhFlag == "1")
            {
                obj.GetVipPrice(obj.SaleWay);
                if (obj.VipPrice < obj.ItemPrice)
                {
                    obj.ItemPrice = obj.VipPrice;
                }

            }
        }

        public void GetSpecialPriceDetailInfoFromDatebase(AbsMerchandise obj)
        {
            // Callers check PosTspecPriceNew for null before calling; SpecFlagId and FlowId both
            // take flow_id.
            obj.SpecFlagId = obj.PosTspecPriceNew.flow_id;
            obj.SpecPrice = obj.PosTspecPriceNew.new_saleprice;
            obj.SpecFlag = obj.PosTspecPriceNew.spec_flag;
            obj.FlowId = obj.PosTspecPriceNew.flow_id;
            obj.DeductRate = obj.PosTspecPriceNew.deduct_rate;
        }
    }
}
