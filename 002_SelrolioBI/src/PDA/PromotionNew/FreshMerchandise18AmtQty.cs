/*
 * Reads two five-character digit groups from an 18-character fresh barcode, at index 7–11 and
 * 12–16, and interprets them according to pos_plu_freshno18. A reads quantity then amount, B
 * quantity then price, C amount then quantity, and D price then quantity. Each variant fills
 * ResQty, ResAmt and ResPrice on the FreshMerchandise18 and then calls ReCalcuAmtQty, which
 * applies the VIP price and the FreshMerchandise18PC pricing strategy.
 */
using System;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 18位生鲜的价格\数量\金额处理 抽象
    /// </summary>
    public class FreshMerchandise18AmtQty : MerchandiseAmtQty
    {
        public decimal FirstFiveChars { get; set; }
        public decimal LastFiveChars { get; set; }

        public static FreshMerchandise18AmtQty Create(SysLogChannel sysLogChannel, string ItemSubNo)
        {
            FreshMerchandise18AmtQty freshMerchandise18AmtQty = null;

            var _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            switch (_saleOrderDI.GetSystSystem("pos_plu_freshno18"))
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
                    // Any value other than A–D throws, so the setting must be configured before
                    // 18-character codes are processed.
                    throw new InvalidOperationException("pos_plu_freshno18 must be A, B, C or D.");
            }
            freshMerchandise18AmtQty._sysLogChannel = sysLogChannel;
            freshMerchandise18AmtQty._saleOrderDI = _saleOrderDI;
            #region << 当前条码信息 >>

            // The character at index 17 is not read, and decimal.Parse throws on non-digit
            // content.
            freshMerchandise18AmtQty.FirstFiveChars = decimal.Parse(ItemSubNo.Substring(7, 5));
            freshMerchandise18AmtQty.LastFiveChars = decimal.Parse(ItemSubNo.Substring(12, 5));

            #endregion << 当前条码信息 >>

            return freshMerchandise18AmtQty;
        }

        /// <summary>
        /// 判断并赋
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
        }

        /// <summary>
        /// The VIP comparison runs first, then the strategy from FreshMerchandise18PC.Create.
        /// Choosing FreshMerchandise18PCN also sets IsNotToGetPCPrice on the item.
        /// </summary>
        public void ReCalcuAmtQty(FreshMerchandise18 obj)
        {
            //会员折扣价是否影响
            CompareWithVipPrice(obj);
            FreshMerchandise18PC pc = FreshMerchandise18PC.Create(_sysLogChannel);
            if (pc is FreshMerchandise18PCN)
            {
                obj.IsNotToGetPCPrice = true;
            }
            pc.ComparePriceAndAssignLowestPriceToItemPrice(obj);
        }
    }

    /// <summary>
    /// 18位生鲜条码的价格\数量\金额处理 A
    /// </summary>
    public class FreshMerchandise18AQA : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            //重量环节处理类
            if (obj.SxFlag == "J")
            {
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
                obj.ResAmt = LastFiveChars / obj.PluFreshAmt;
            }
            else
            {
                // Weighed items divide the first group by 1000, while count-priced items divide it
                // by PluFreshQty.
                obj.ResQty = FirstFiveChars / 1000;
                obj.ResAmt = LastFiveChars / obj.PluFreshAmt;
            }
            // The price is derived. For a weighed item with PluFreshAmt 100, groups 01250 and
            // 00625 give quantity 1.25, amount 6.25 and price 5.00.
            obj.ResPrice = obj.ResAmt / obj.ResQty;

            ReCalcuAmtQty(obj);
        }
    }

    /// <summary>
    /// 18位生鲜条码的价格\数量\金额处理 B
    /// </summary>
    public class FreshMerchandise18AQB : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            //重量环节处理类

            if (obj.SxFlag == "J")
            {
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
                // The price digits are always divided by 100, independent of PluFreshAmt, so 00500
                // gives 5.00.
                obj.ResPrice = LastFiveChars / 100;
            }
            else
            {
                obj.ResQty = FirstFiveChars / 1000;
                obj.ResPrice = LastFiveChars / 100;
            }
            // Example: 1.25 × 5.00 = 6.25.
            obj.ResAmt = obj.ResQty * obj.ResPrice;

            ReCalcuAmtQty(obj);
        }
    }

    /// <summary>
    /// 18位生鲜条码的价格\数量\金额处理 C
    /// </summary>
    public class FreshMerchandise18AQC : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            //重量环节处理类
            if (obj.SxFlag == "J")
            {
                // Same as A with the groups swapped: the first group is the amount and the second
                // is the quantity.
                obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
                obj.ResQty = LastFiveChars / obj.PluFreshQty;
            }
            else
            {
                obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
                obj.ResQty = LastFiveChars / 1000;
            }
            obj.ResPrice = obj.ResAmt / obj.ResQty;

            ReCalcuAmtQty(obj);
        }
    }

    /// <summary>
    /// 18位生鲜条码的价格\数量\金额处理 D
    /// </summary>
    public class FreshMerchandise18AQD : FreshMerchandise18AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            //重量环节处理类
            if (obj.SxFlag == "J")
            {
                // The first group is the price (divided by 100) and the second is the quantity;
                // the amount is their product.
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
