/*
 * Eighteen-character fresh barcode item. When pos_18sxprc_nochg is "1", the promotion lookup is
 * skipped entirely. Price comparison delegates to a FreshMerchandise18AmtQty that is chosen on
 * each call.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 18位生鲜 业务类
    /// </summary>
    public class FreshMerchandise18 : FreshMerchandise
    {
        /// <summary>
        /// Set to true by ReCalcuAmtQty when the FreshMerchandise18PCN strategy is chosen.
        /// </summary>
        public bool IsNotToGetPCPrice { get; set; }

        public override void GetPromotionInfo(BasePromotionReqItem req)
        {
            #region << 调整-没有先于生鲜码做的 >>

            if (_saleOrderDI.GetSystSystem("pos_18sxprc_nochg") == "1")
            {
                return;
            }

            #endregion << 调整-没有先于生鲜码做的 >>

            base.GetPromotionInfo(req);
        }

        public override void ComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise18AmtQty.Create(_sysLogChannel, this.ItemSubNo).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        #region << 构造函数和析构函数 >>

        /// <summary>
        /// 构造函数
        /// </summary>
        public FreshMerchandise18()
        {
        }

        #endregion << 构造函数和析构函数 >>
    }
}
