/*
 * Thirteen-character fresh barcode item. Its price comparison builds a FreshMerchandise13AmtQty
 * strategy from ItemSubNo and SxType and lets that strategy set prices on this object.
 */
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 13位生鲜 业务类
    /// </summary>
    public class FreshMerchandise13 : FreshMerchandise
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise13AmtQty.Create(_sysLogChannel, this.ItemSubNo, this.SxType).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        #region << 构造函数和析构函数 >>

        /// <summary>
        /// 构造函数
        /// </summary>
        public FreshMerchandise13()
        {
        }

        #endregion << 构造函数和析构函数 >>
    }
}
