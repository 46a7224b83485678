/*
 * Parses the five digit characters at index 7–11 of a 13-character fresh barcode into amount,
 * quantity and price on a FreshMerchandise13. Create picks a strategy from the pos_plu_freshno13
 * setting and SxType. The A and B strategies write the Res fields and then run the shared VIP and
 * stored-special-price comparisons from this class and MerchandiseAmtQty; the fixed-price variant
 * only sets amount, price and quantity.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using System;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 13位生鲜的价格\数量\金额处理 抽象
    /// </summary>
    public class FreshMerchandise13AmtQty : MerchandiseAmtQty
    {
        /// <summary>
        /// Value of the five characters at index 7–11, parsed as a decimal; "01250" gives 1250.
        /// </summary>
        public decimal FirstFiveChars { get; set; }



        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {

        }

        public static FreshMerchandise13AmtQty Create(SysLogChannel sysLogChannel, string ItemSubNo, bool SxType)
        {
            FreshMerchandise13AmtQty freshMerchandise13AmtQty = null;

            var val = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel).GetSystSystem("pos_plu_freshno13");
            // "A" with SxType false selects the fixed-price variant, "A" with SxType true selects
            // the A variant, and any other value selects B.
            if (val == "A")
            {
                if (!SxType)
                {
                    //不管理重量的 【不浮动价格类型】
                    freshMerchandise13AmtQty = new FreshMerchandise13AmtQtyANoManageWeight();
                }
                else
                {
                    freshMerchandise13AmtQty = new FreshMerchandise13AmtQtyA();
                }

            }
            else
            {
                freshMerchandise13AmtQty = new FreshMerchandise13AmtQtyB();
            }

            // decimal.Parse throws if those characters are not numeric, and Substring throws if
            // the code is shorter than 12 characters.
            freshMerchandise13AmtQty.FirstFiveChars = decimal.Parse(ItemSubNo.Substring(7, 5));



            return freshMerchandise13AmtQty;
        }

        /// <summary>
        /// Applies the stored special price only when VilidateExt accepts its flag and the price is
        /// positive and below the current ItemPrice. SpecPrice and ResPrice end up as that price or
        /// as ItemPrice. Example: ItemPrice 5.00 and special 4.20 give 4.20 for both; a special of
        /// 5.50 leaves both at 5.00.
        /// </summary>
        public void CompareWithPosTspecPriceNewPrice(FreshMerchandise13 obj)
        {
            var tempItemPrice = obj.ItemPrice;
            if (obj.PosTspecPriceNew != null && VilidateExt(obj.PosTspecPriceNew.spec_flag)
                && obj.PosTspecPriceNew.new_saleprice > 0
                && obj.PosTspecPriceNew.new_saleprice < tempItemPrice)
            {
                GetSpecialPriceDetailInfoFromDatebase(obj);
                tempItemPrice = obj.SpecPrice;
            }
            obj.SpecPrice = tempItemPrice;

            
            obj.ResPrice = tempItemPrice;
            //===================根据 最低价是 VIP价/特价/TPR特价 !!!!!!!!!!!
           
        }

        /// <summary>
        /// Every class in this file returns true, so the flag never blocks the special price.
        /// </summary>
        public virtual bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }

    /// <summary>
    /// 内部商品 13位
    /// </summary>
    public class FreshMerchandise13AmtQtyANoManageWeight : FreshMerchandise13AmtQty
    {
        /// <summary>
        /// Treats the digits as the price of one unit. With 01250 and PluFreshAmt 100, amount and
        /// price are 12.50 and quantity is 1, and ItemPrice and SourcePrice are overwritten.
        /// </summary>
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {
            obj.ResAmt = FirstFiveChars/obj.PluFreshAmt;
            obj.ResPrice = obj.ResAmt;
            obj.ResQty = 1;

            obj.ItemPrice = obj.ResAmt;
            obj.SourcePrice = obj.ResAmt;
        }

        public override bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }

    /// <summary>
    /// 13位生鲜条码的价格\数量\金额处理 A
    /// </summary>
    public class FreshMerchandise13AmtQtyA : FreshMerchandise13AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {
            // The digits are the line amount; the quantity is then derived from this amount and
            // the lowest price.
            obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
            #region << 核心代码 这里很难理解 非会员+特价页面问题 2014-11-26 >>

            var tempItemPrice = obj.ItemPrice;  //这个在重实体初始化

            obj.GetNoMemberSpecialPrice();
            // Among candidates with a positive price below ItemPrice, the lowest wins; on a tie,
            // the first in list order wins.
            if (obj.PosTspecPriceNewList != null && obj.PosTspecPriceNewList.Where(r => r.new_saleprice > 0 && r.new_saleprice < tempItemPrice).FirstOrDefault() != null)
            {
                var tempPosTspecPriceNew = obj.PosTspecPriceNewList.Where(r => r.new_saleprice > 0 && r.new_saleprice < tempItemPrice).First(r => r.new_saleprice == obj.PosTspecPriceNewList.Where(s => s.new_saleprice > 0 && s.new_saleprice < tempItemPrice).Min(s => s.new_saleprice));

                obj.SpecPrice = tempPosTspecPriceNew.new_saleprice;
                obj.SpecFlag = tempPosTspecPriceNew.spec_flag;
                obj.FlowId = tempPosTspecPriceNew.flow_id;
                obj.DeductRate = tempPosTspecPriceNew.deduct_rate;

                tempItemPrice = obj.SpecPrice;
            }
            #endregion << 核心代码 这里很难理解 非会员+特价页面问题 2014-11-26 >>

            obj.ResPrice = tempItemPrice;
            // Example: amount 12.50 with ItemPrice 5.00 and a special of 4.00 gives ResPrice 4.00
            // and ResQty 3.125.
            obj.ResQty = obj.ResAmt / obj.ResPrice;

            // These run after ResQty is fixed. The VIP step may lower ItemPrice, and the
            // special-price check then compares against that lowered value and rewrites ResPrice
            // and SpecPrice.
            CompareWithVipPrice(obj);
            CompareWithPosTspecPriceNewPrice(obj);

        }

        public override bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }

    /// <summary>
    /// 13位生鲜条码的价格\数量\金额处理 B
    /// </summary>
    public class FreshMerchandise13AmtQtyB : FreshMerchandise13AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {
            //区分计价还是计量
            if (obj.SxFlag == "J")
            {
                // Count-priced items divide by PluFreshQty. Weighed items always divide by 1000,
                // so 01250 means 1.25.
                obj.ResQty = FirstFiveChars / obj.PluFreshQty;
            }
            else
            {
                //计量 忽略该系统函数的系数
                obj.ResQty = FirstFiveChars / 1000;
            }

            //数量为0时，是不能销售的
            if (obj.ResQty == 0)
            {
                // A zero quantity stops the sale with an exception naming the barcode.
                throw new Exception("扫描到的商品" + obj.ItemSubNo + "生鲜码解析重量为0,不能销售!");
            }

            // This variant does not set ResAmt; only quantity and prices change.
            CompareWithVipPrice(obj);
            CompareWithPosTspecPriceNewPrice(obj);
        }

        public override bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }
}
