/*
 * Prices the current item ThisItem under two promotion types for a branch, reading and changing
 * state shared across the partial BusinessPromotionYS class: ThisBranchInfo, PromotionList,
 * ThisItem, ShoppingCartItem and SplitItem. Each method maps the branch number to a branch_id and
 * keeps the promotions of its price_type code for this item and branch that Timeslot accepts. Of
 * those, it uses the one with the largest sn. The "BA" path gives the promotion price to as many
 * units as the purchase limits still allow, splitting ThisItem when it holds more. The "AE" path
 * reprices the item's cart lines in whole sets of buy_qty, spreads the rounding remainder, writes
 * cart lines back to ShoppingCartItem and returns ThisItem's lines through ThisItem or SplitItem.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 促销活动
    /// </summary>
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// 单品特价
        /// </summary>
        /// <param name="BranchNo"></param>
        private void SingleDiscountPrice(string BranchNo)
        {
            try
            {
                // branch_no selects the branch whose branch_id the promotions are matched on.
                ThisBranchInfo branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();

                // Only "BA" rows for this item and branch are kept, and of those only the ones
                // Timeslot accepts for their Instart_date and Inend_date; the result is then
                // narrowed by WorkingDay.
                List<PromotionDetail> promotionlist = PromotionList?.Where(a =>
                {
                    if (a.price_type == "BA" && (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id))
                        return Timeslot(a.Instart_date, a.Inend_date);

                    return false;
                })?.ToList();

                promotionlist = WorkingDay(promotionlist);

                if (promotionlist != null && promotionlist.Count > 0)
                {
                    // When several promotions qualify, the one with the largest sn is used.
                    PromotionDetail SingleSaleInfo = promotionlist.Where(a => a.sn == promotionlist.Max(b => b.sn)).FirstOrDefault();

                    if (SingleSaleInfo != null)
                    {
                        // Counts units of this item already in the cart at the "BA" price or with
                        // no spec_flag, so lines under other promotions do not use up this limit;
                        // with no cart the count is zero.
                        decimal ShoppingCartQty = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "BA" || string.IsNullOrWhiteSpace(a.spec_flag))).Sum(b => b.sale_qty) ?? decimal.Zero;



                        // Both limits must leave room: Onebuy_qty minus the cart quantity is what
                        // this purchase may still get, and Total_buyqty minus cart quantity and
                        // sold_qty is what the promotion has left overall.
                        if (SingleSaleInfo.Onebuy_qty - ShoppingCartQty > decimal.Zero && SingleSaleInfo.Total_buyqty - (ShoppingCartQty + SingleSaleInfo.sold_qty) > decimal.Zero)
                        {
                            decimal SplitQty = default(decimal);
                            decimal a = SingleSaleInfo.Onebuy_qty - ShoppingCartQty;
                            decimal b = SingleSaleInfo.Total_buyqty - (ShoppingCartQty + SingleSaleInfo.sold_qty);

                            // SplitQty is the smaller allowance. Example: Onebuy_qty 5 with 2 in
                            // the cart gives a = 3; Total_buyqty 100 with sold_qty 90 gives b = 8;
                            // SplitQty = 3.
                            if (a <= b)
                                SplitQty = a;
                            else
                                SplitQty = b;

                            List<Item> SplitItemList = new List<Item>();

                            // The promotion is applied only when the current sale_price is above
                            // source_price times discount, so a line already priced lower keeps
                            // its price.
                            if (ThisItem.sale_price > ThisItem.source_price * SingleSaleInfo.discount)
                            {
                                decimal SplitSaleQty = default(decimal);

                                // thisItem and splitItem are separate JSON round-trip copies of
                                // ThisItem, so editing either leaves ThisItem untouched until one
                                // replaces it.
                                Item thisItem = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));

                                Item splitItem = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));

                                // When the quantity exceeds the allowance the line is split: with
                                // SplitQty 3 and sale_qty 4, splitItem carries 3 units at the
                                // promotion price and thisItem keeps 1 unit at its old price.
                                if (thisItem.sale_qty > SplitQty)
                                {
                                    SplitSaleQty = SplitQty;
                                    thisItem.sale_qty = thisItem.sale_qty - SplitQty;

                                    // DiscountHandle derives the new unit price from discount_type
                                    // and discount applied to source_price, not to the current
                                    // sale_price.
                                    splitItem.sale_price = DiscountHandle(SingleSaleInfo.discount_type, SingleSaleInfo.discount, ThisItem.source_price);
                                    splitItem.sale_qty = SplitSaleQty;
                                    splitItem.spec_flag = SingleSaleInfo.price_type;
                                    splitItem.spec_flowid = SingleSaleInfo.flow_id;

                                    //计算积分
                                    splitItem.vip_spec_integral = SingleSaleInfo.Spec_jf;

                                    SplitItemList.Add(splitItem);

                                    SplitItemList.Add(thisItem);

                                    // An empty SplitItem takes both lines directly; otherwise they
                                    // are passed to BuySplitItem.
                                    if (SplitItem != null && SplitItem.Count > 0)
                                    {
                                        BuySplitItem(SplitItemList);
                                    }
                                    else
                                    {
                                        SplitItem.AddRange(SplitItemList);
                                    }
                                }
                                else
                                {
                                    // With sale_qty at or below the allowance the whole line fits,
                                    // so ThisItem itself is repriced and tagged with the
                                    // promotion's type and flow_id instead of being split.
                                    ThisItem.sale_price = DiscountHandle(SingleSaleInfo.discount_type, SingleSaleInfo.discount, ThisItem.source_price);
                                    ThisItem.spec_flag = SingleSaleInfo.price_type;
                                    ThisItem.spec_flowid = SingleSaleInfo.flow_id;

                                    //计算积分
                                    ThisItem.vip_spec_integral = SingleSaleInfo.Spec_jf;

                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message is "方法：", the method
                // name and the original message.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }

        }



        /// <summary>
        /// Multi-buy "AE" pricing: every full set of buy_qty units of this item, counting the cart
        /// plus ThisItem, is charged new_saleprice per unit, adjusted so each set totals Full_amt.
        /// Unlike SingleDiscountPrice, no WorkingDay filter is applied.
        /// </summary>
        private void AppointQuantitySpecialPrice2(string BranchNo)
        {
            try
            {
                ThisBranchInfo branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();

                List<PromotionDetail> promotionlist = PromotionList?.Where(a =>
                {
                    if (a.price_type == "AE" && (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id))
                        return Timeslot(a.Instart_date, a.Inend_date);

                    return false;
                })?.ToList();

                if(promotionlist != null && promotionlist.Count > 0)
                {
                    PromotionDetail QuantitySpecialPricesInfo = promotionlist.Where(a => a.sn == promotionlist.Max(b => b.sn)).FirstOrDefault();

                    if (QuantitySpecialPricesInfo != null)
                    {
                        // The total counts every cart line of this item whatever its spec_flag,
                        // plus ThisItem's own quantity.
                        decimal ShoppingCartQty = (ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno)?.Sum(b => b.sale_qty) ?? decimal.Zero) + ThisItem.sale_qty;

                        // Nothing changes until at least one full set is reached; with buy_qty 3
                        // and a total of 2 the ratio is below 1.
                        if (QuantitySpecialPricesInfo.new_saleprice > decimal.Zero && ShoppingCartQty / QuantitySpecialPricesInfo.buy_qty >= 1)
                        {
                            // Cart lines are JSON copies, so changes below reach ShoppingCartItem
                            // only through the write-back; a missing cart gives an empty list.
                            List<Item> Ss_Item = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno)?.ToList().ToJsonStr().ToJsonT<List<Item>>();
                            if (Ss_Item == null) Ss_Item = new List<Item>();

                            List<Item> CartItem = Ss_Item;
                            // delete = 2 tags ThisItem so lines derived from it can be separated
                            // from cart lines after splitting; copies made from it keep the tag.
                            ThisItem.delete = 2;
                            CartItem.Add(ThisItem);

                            // Number of complete sets, e.g. 7 units with buy_qty 3 gives 2.
                            decimal CartItemCount = Math.Floor((decimal)(ShoppingCartQty / QuantitySpecialPricesInfo.buy_qty));

                            CartItem.OrderByDescending(b => b.sale_price).ToList();

                            // Lines already flagged "AE" count toward the sets; Difference below
                            // is the set units still lacking the special price, e.g. 2 sets of 3
                            // with 2 units already "AE" leaves 4.
                            var CartItemSpecial = CartItem.Where(b => b.spec_flag == "AE").ToList();

                            //实付 - 特价数量
                            decimal Difference = CartItemCount * (QuantitySpecialPricesInfo.buy_qty) - CartItemSpecial.Sum(a => a.sale_qty);

                            //实付商品不等于特价商品时来重组购物车
                            if (Difference > decimal.Zero)
                            {
                                decimal SplitSaleQty = default(decimal);

                                List<Item> SplitCartItem = new List<Item>();

                                decimal discount = QuantitySpecialPricesInfo.new_saleprice;

                                // Non-"AE" lines are converted highest price first, so the dearest
                                // units receive the special price.
                                var TCartItem = CartItem.Where(b => b.spec_flag != "AE").OrderByDescending(b => b.sale_price).ToList();

                                foreach (Item items in TCartItem)
                                {
                                    // The copy is taken before items changes, so it keeps the
                                    // line's original quantity and delete tag.
                                    Item thisItem = items.ToJsonStr().ToJsonT<Item>();

                                    // Lines already at or below new_saleprice keep their own price
                                    // and do not reduce Difference.
                                    if (items.sale_price <= QuantitySpecialPricesInfo.new_saleprice)
                                    {
                                        continue;
                                    }


                                    // Each line gives up at most Difference units; a larger line
                                    // keeps its surplus, an equal or smaller one is used whole and
                                    // tagged delete = 1. Example: Difference 4 over lines of 3 and
                                    // 5 takes all 3, then 1 from the second, which keeps 4.
                                    if (items.sale_qty > Difference)
                                    {
                                        SplitSaleQty = Difference;

                                        items.sale_qty = items.sale_qty - Difference;

                                        Difference = default(decimal);
                                    }
                                    else if (items.sale_qty == Difference)
                                    {
                                        SplitSaleQty = Difference;

                                        items.delete = 1;

                                        Difference = default(decimal);
                                    }
                                    else if (items.sale_qty < Difference)
                                    {
                                        Difference = Difference - items.sale_qty;

                                        SplitSaleQty = items.sale_qty;

                                        items.delete = 1;
                                    }

                                    thisItem.sale_price = discount;

                                    thisItem.sale_qty = SplitSaleQty;

                                    thisItem.spec_flag = QuantitySpecialPricesInfo.price_type;

                                    thisItem.spec_flowid = QuantitySpecialPricesInfo.flow_id;


                                    SplitCartItem.Add(thisItem);

                                    //本商品全部替换
                                    if (Difference == decimal.Zero) break;

                                }

                                // Used-up lines are dropped; the new "AE" lines, the remaining
                                // lines and the earlier "AE" lines together form the item's cart.
                                TCartItem.RemoveAll(a => a.delete == 1);

                                SplitCartItem.AddRange(TCartItem);

                                CartItem = SplitCartItem;

                                CartItem.AddRange(CartItemSpecial);

                                //尾数处理，商品价格 * 数量  不等于  特价商品的总价，这里是最低价格倍数的商品价格乘以数量总和
                                if (QuantitySpecialPricesInfo.buy_qty * CartItemCount * QuantitySpecialPricesInfo.new_saleprice != QuantitySpecialPricesInfo.Full_amt * CartItemCount)
                                {
                                    // Runs when buy_qty × new_saleprice differs from Full_amt
                                    // (CartItemCount is at least 1 here); every "AE" line,
                                    // including earlier ones, is first reset to new_saleprice.
                                    var CartItemSpecialTW = CartItem.Where(b => b.spec_flag == "AE").ToList();

                                    CartItemSpecialTW.ForEach(a =>
                                    {
                                        a.sale_price = QuantitySpecialPricesInfo.new_saleprice;

                                        a.spec_flag = QuantitySpecialPricesInfo.price_type;

                                        a.spec_flowid = QuantitySpecialPricesInfo.flow_id;
                                    });

                                    //通过特价金额算出单件要加多少金额
                                    decimal AddPrice = Math.Round((QuantitySpecialPricesInfo.Full_amt - QuantitySpecialPricesInfo.buy_qty * QuantitySpecialPricesInfo.new_saleprice), 2);

                                    // Example: 3 for Full_amt 10.00 with new_saleprice 3.33 gives
                                    // AddPrice 0.01; with 2 sets, 2 units go to 3.34 and 4 stay at
                                    // 3.33, totalling 20.00. The last OrderByDescending sets the
                                    // order, largest sale_qty first.
                                    List<Item> CartItemSpecial1 = CartItem.Where(b => b.spec_flag == "AE").OrderByDescending(b => b.sale_price).OrderByDescending(b => b.sale_qty).ToList().ToJsonStr().ToJsonT<List<Item>>();

                                    List<Item> SplitCartItem1 = new List<Item>();

                                    // Count1 units, one per set, receive AddPrice, split off by
                                    // the same rules as above with delete = 4 marking used lines.
                                    decimal Count1 = CartItemCount;

                                    foreach (Item items in CartItemSpecial1)
                                    {
                                        Item thisItem = items.ToJsonStr().ToJsonT<Item>();

                                        if (items.sale_qty > Count1)
                                        {
                                            SplitSaleQty = Count1;
                                            items.sale_qty = items.sale_qty - Count1;

                                            Count1 = default(decimal);
                                        }
                                        else if (items.sale_qty == Count1)
                                        {
                                            SplitSaleQty = Count1;
                                            items.delete = 4;

                                            Count1 = default(decimal);
                                        }
                                        else if (items.sale_qty < Count1)
                                        {
                                            Count1 = Count1 - items.sale_qty;

                                            SplitSaleQty = items.sale_qty;
                                            items.delete = 4;
                                        }

                                        thisItem.sale_price = discount + AddPrice;

                                        thisItem.sale_qty = SplitSaleQty;

                                        thisItem.spec_flag = QuantitySpecialPricesInfo.price_type;

                                        thisItem.spec_flowid = QuantitySpecialPricesInfo.flow_id;

                                        SplitCartItem1.Add(thisItem);

                                        //本商品全部替换
                                        if (Count1 == decimal.Zero) break;

                                    }

                                    CartItemSpecial1.RemoveAll(a => a.delete == 4);

                                    SplitCartItem1.AddRange(CartItemSpecial1);

                                    //尾差替换过的对象要清空
                                    CartItemSpecial = SplitCartItem1;
                                    // The old "AE" lines in CartItem are replaced by the re-split
                                    // copies.
                                    CartItem.RemoveAll(a => a.spec_flag == "AE");
                                    CartItem.AddRange(CartItemSpecial);
                                }

                                ///经过第二次的分拆当商品总数量大于特价数量时，可能会把特价商品重新拆分出来，重新进来检测掉这部分数量的商品
                                List<Item> F_Cart_Item = CartItem.Where(a => a.delete == 2).ToList().ToJsonStr().ToJsonT<List<Item>>();

                                // Lines still tagged delete = 2 derive from ThisItem; they are
                                // copied out first, leaving CartItem with lines that were already
                                // in the cart.
                                CartItem.RemoveAll(a => a.delete == 2);

                                if (ShoppingCartItem != null)
                                {
                                    // All of this item's cart lines are replaced by the recomputed
                                    // ones, only when a cart list exists.
                                    ShoppingCartItem.RemoveAll(a => a.item_subno == ThisItem.item_subno);

                                    ShoppingCartItem.AddRange(CartItem);
                                }

                                // Several ThisItem lines mean it was split and go to SplitItem,
                                // directly when empty or else through BuySplitItem; a single line
                                // replaces ThisItem.
                                if (F_Cart_Item.Count > 1)
                                {
                                    if (SplitItem != null && SplitItem.Count > 0)
                                    {
                                        BuySplitItem(F_Cart_Item);
                                    }
                                    else
                                    {
                                        SplitItem.AddRange(F_Cart_Item);
                                    }
                                }
                                else if (F_Cart_Item.Count == 1)
                                {
                                    ThisItem = F_Cart_Item.FirstOrDefault();
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are rethrown with the method name prefixed to the message, as in
                // SingleDiscountPrice.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }

        }
    }
}
