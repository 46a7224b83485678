/*
 * Reads quantity from the first five digits and a unit price from the last five divided by 100,
 * then sets amount = quantity × price. For example, 00500 → 0.5 and 01980 → 19.80, so the amount
 * is 9.90.
 */
namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AQB : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            if (obj.SxFlag == "J")
            {
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
                obj.ResPrice = LastFiveChars / 100;
            }
            else
            {
                obj.ResQty = FirstFiveChars / 1000;
                obj.ResPrice = LastFiveChars / 100;
            }
            obj.ResAmt = obj.ResQty * obj.ResPrice;
            ReCalcuAmtQty(obj);
        }
    }
}
