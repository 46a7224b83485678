/*
 * Reads quantity from the first five digits and amount from the last five (divided by
 * PluFreshAmt), then derives the price as amount ÷ quantity. For example, 00500 → 0.5 and 01000 ÷
 * 100 → 10, so the price is 20.
 */
namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AQA : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            if (obj.SxFlag == "J")
            {
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
                obj.ResAmt = LastFiveChars / obj.PluFreshAmt;
            }
            else
            {
                obj.ResQty = FirstFiveChars / 1000;
                obj.ResAmt = LastFiveChars / obj.PluFreshAmt;
            }
            // A zero quantity makes this decimal division throw DivideByZeroException.
            obj.ResPrice = obj.ResAmt / obj.ResQty;
            ReCalcuAmtQty(obj);
        }
    }
}
