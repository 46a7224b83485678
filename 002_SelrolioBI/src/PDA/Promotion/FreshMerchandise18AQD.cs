/*
 * Reads a unit price from the first five digits divided by 100 and quantity from the last five,
 * then sets amount = quantity × price. For example, 01500 → 15.00 and 02000 ÷ 1000 = 2 give an
 * amount of 30.
 */
namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AQD : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            if (obj.SxFlag == "J")
            {
                obj.ResPrice = FirstFiveChars / 100;
                obj.ResQty = LastFiveChars / obj.PluFreshQty;
            }
            else
            {
                obj.ResPrice = FirstFiveChars / 100;
                obj.ResQty = LastFiveChars / 1000;
            }
            obj.ResAmt = obj.ResQty * obj.ResPrice;
            ReCalcuAmtQty(obj);
        }
    }
}
