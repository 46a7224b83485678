/*
 * Holds one scanned line: barcode, branch, card number, quantity and order. AbsMerchandise.Create
 * reads it, and GetPromotionInfo refreshes its barcode and branch before calling
 * GetPromotionPrice.
 */
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.PromotionNew
{
    public class BasePromotionReqItem
    {
        //商品编号
        public string ItemSubNo { get; set; }
        //门店
        public string BranchNo { get; set; }
        //会员卡
        public string VipNo { get; set; }
        //数量
        public decimal Count { get; set; }
        /// <summary>
        /// 排序号 （但不能用于区分商品排序，只能用于区分商品的排序，同一类型商品的排序还取决于这个类型商品进入这个排序的顺序）
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Empty in this base class.
        /// </summary>
        public virtual void GetPromotionPrice(AbsMerchandise merchandise)
        {
        }
    }
}
