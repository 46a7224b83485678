/*
 * Reads amount from the first five digits (divided by PluFreshAmt) and quantity from the last
 * five, then derives the price as amount ÷ quantity. For example, 02000 ÷ 100 = 20 and 00500 ÷
 * 1000 = 0.5 give a price of 40.
 */
namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AQC : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            if (obj.SxFlag == "J")
            {
                obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
                obj.ResQty = LastFiveChars / obj.PluFreshQty;
            }
            else
            {
                obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
                obj.ResQty = LastFiveChars / 1000;
            }
            // A zero quantity makes this division throw DivideByZeroException.
            obj.ResPrice = obj.ResAmt / obj.ResQty;
            ReCalcuAmtQty(obj);
        }
    }
}
