/*
 * Five-character fresh item. The code is stored as given, and pricing goes straight to
 * FreshMerchandise5AmtQty.
 */
namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 5位生鲜 业务类
    /// </summary>
    public class FreshMerchandise5 : FreshMerchandise
    {
        #region << 构造函数和析构函数 >>

        /// <summary>
        /// 构造函数
        /// </summary>
        public FreshMerchandise5()
        {
        }

        #endregion << 构造函数和析构函数 >>

        /// <summary>
        /// Overrides the FreshMerchandise version, so ResItem is not set for this type.
        /// </summary>
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise5AmtQty.Create(_sysLogChannel).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        public override void GetRealItemSubNo(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;

        }
    }
}
