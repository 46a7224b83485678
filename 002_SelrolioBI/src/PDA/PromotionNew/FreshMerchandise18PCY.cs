/*
 * Lets a stored single-item special price override the price of an 18-character barcode item.
 */
namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 18位生鲜条码的打折\特价处理 Y
    /// </summary>
    public class FreshMerchandise18PCY : FreshMerchandise18PC
    {
        #region Public Methods

        /// <summary>
        /// 判断并赋
        /// </summary>
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            // Starts from ItemPrice, which ReCalcuAmtQty may already have lowered to the VIP
            // price, not from the barcode's ResPrice. ResPrice is replaced even when no special
            // price applies, while ResAmt is left as parsed.
            decimal tempItemPrice = obj.ItemPrice;
            //非会员单件特价
            if (obj.PosTspecPriceNew != null
                && obj.PosTspecPriceNew.new_saleprice > 0
                && obj.PosTspecPriceNew.new_saleprice < tempItemPrice)
            {
                SetSpecialPrice(obj);

                tempItemPrice = obj.SpecPrice;
            }

            obj.ResPrice = tempItemPrice;
            obj.SpecPrice = tempItemPrice;
        }

        /// <summary>
        /// 折扣信息
        /// </summary>
        public void SetSpecialPrice(FreshMerchandise18 obj)
        {
            obj.SpecFlagId = obj.PosTspecPriceNew.flow_id;
            obj.SpecFlag = obj.PosTspecPriceNew.spec_flag;
            obj.SpecPrice = obj.PosTspecPriceNew.new_saleprice;
            obj.FlowId = obj.PosTspecPriceNew.flow_id;
            obj.DeductRate = obj.PosTspecPriceNew.deduct_rate;
            // Unlike the MerchandiseAmtQty copy, this also sets Count to onebuy_qty.
            obj.Count = obj.PosTspecPriceNew.onebuy_qty;
        }

        #endregion Public Methods
    }
}
