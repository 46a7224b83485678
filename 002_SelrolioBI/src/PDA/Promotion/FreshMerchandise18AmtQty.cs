/*
 * Decodes a scanned fresh-item code whose layout is chosen by the system setting
 * pos_plu_freshno18. Create picks one of four subclasses and parses two five-digit fields from the
 * code. Each subclass override turns those fields into quantity, amount and price on the
 * merchandise. ReCalcuAmtQty then applies the VIP comparison and a separately created
 * price-comparison strategy.
 */
using System;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AmtQty : MerchandiseAmtQty
    {
        /// <summary>
        /// Holds the characters at indexes 7–11 of the code, parsed as a decimal, so leading zeros
        /// vanish: "00500" becomes 500.
        /// </summary>
        public decimal FirstFiveChars { get; set; }

        /// <summary>
        /// Holds the characters at indexes 12–16, so the code needs at least 17 characters or
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public decimal LastFiveChars { get; set; }

        public static FreshMerchandise18AmtQty Create(SysLogChannel sysLogChannel,string ItemSubNo)
        {
            FreshMerchandise18AmtQty freshMerchandise18AmtQty = null;
            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            var pos_plu_freshno18 = saleOrderDI.GetSystSystem("pos_plu_freshno18"); 
            // Any setting value other than A–D stops item creation with an exception.
            switch (pos_plu_freshno18)
            {
                case "A":
                    freshMerchandise18AmtQty = new FreshMerchandise18AQA();
                    break;
                case "B":
                    freshMerchandise18AmtQty = new FreshMerchandise18AQB();
                    break;
                case "C":
                    freshMerchandise18AmtQty = new FreshMerchandise18AQC();
                    break;
                case "D":
                    freshMerchandise18AmtQty = new FreshMerchandise18AQD();
                    break;

                default:
                    throw new InvalidOperationException("pos_plu_freshno18 must be A, B, C or D.");
            }
            freshMerchandise18AmtQty._sysLogChannel = sysLogChannel;
            freshMerchandise18AmtQty._saleOrderDI = saleOrderDI;
            // Non-digit characters in either field make decimal.Parse throw FormatException.
            freshMerchandise18AmtQty.FirstFiveChars = decimal.Parse(ItemSubNo.Substring(7, 5));
            freshMerchandise18AmtQty.LastFiveChars = decimal.Parse(ItemSubNo.Substring(12, 5));
            return freshMerchandise18AmtQty;
        }

        /// <summary>
        /// This base version does nothing; only the four layout subclasses fill in the result
        /// fields.
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
        }

        public void ReCalcuAmtQty(FreshMerchandise18 obj)
        {
            CompareWithVipPrice(obj);
            // The strategy is created per call from the log channel alone.
            var o = FreshMerchandise18PC.Create(_sysLogChannel);
            // The flag is set before the strategy's comparison runs, so the comparison already
            // sees it.
            if(o is FreshMerchandise18PCN)
            {
                obj.IsNotToGetPCPrice = true;
            }
            o.ComparePriceAndAssignLowestPriceToItemPrice(obj);
        }
    }
}
