/*
 * Turns the parsed FirstFiveChars value into a quantity, dividing by PluFreshQty when SxFlag is
 * "J" and by 1000 otherwise. For example, 01250 gives 1.25. A zero quantity is rejected, and then
 * the VIP and special-price comparisons run.
 */
using System;

namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise13AmtQtyB : FreshMerchandise13AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {
            if (obj.SxFlag == "J")
            {
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
            }
            else
            {
                obj.ResQty = FirstFiveChars / 1000;
            }
            if (obj.ResQty == 0)
            {
                throw new Exception("扫描到的商品" + obj.ItemSubNo + "生鲜码解析重量为0,不能销售!");
            }
            CompareWithVipPrice(obj);
            CompareWithPosTspecPriceNewPrice(obj);
        }
        /// <summary>
        /// Accepts every spec flag.
        /// </summary>
        public override bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }
}
