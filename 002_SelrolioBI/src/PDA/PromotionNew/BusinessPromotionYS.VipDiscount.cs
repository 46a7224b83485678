/*
 * Applies three kinds of price promotion to the current item ThisItem, matched through
 * PromotionList and SpecDetailBakList: quantity-tier special prices (type "AE"), member-only
 * discounts ("BB") and supplier-wide discounts. The methods share the partial class state
 * ThisItem, ShoppingCartItem, ShoppingCartItemOld and SplitItem. The tier and member rules may
 * split the purchase into several rows at different prices. These rows go straight into SplitItem
 * when it is empty, through BuySplitItem otherwise, or replace ThisItem when only one row results.
 * The supplier discount instead rewrites prices in place on ThisItem and on matching rows of
 * ShoppingCartItemOld, and each method rethrows errors prefixed with its own name.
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
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// 特价处理
        /// </summary>
        /// <param name="BranchNo"></param>
        private void AppointQuantitySpecialPrice(string BranchNo)
        {
            try
            {
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();
                // Candidates are "AE" rows for this item in the branch matched by BranchNo whose
                // inner start and end dates pass Timeslot.
                var promotionlist = PromotionList?.Where(a => a.price_type == "AE" && (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)))?.ToList();

                if (promotionlist != null && promotionlist.Count > 0)
                {
                    // The row with the highest sn wins, and spdetail gathers every tier row that
                    // shares its voucher_no.
                    var promotion1 = promotionlist.Where(a => a.sn == promotionlist.Max(b => b.sn))?.FirstOrDefault();
                    var spdetail = PromotionList?.Where(a => a.voucher_no == promotion1.voucher_no)?.ToList();

                    if (promotion1 != null)
                    {
                        // The total is the cart quantity for this item plus ThisItem's own
                        // quantity. Sum over a sequence never yields null, so the zero branch is
                        // taken only when ShoppingCartItem itself is null.
                        var item = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno)?.Sum(a => a.sale_qty) == null ? decimal.Zero + ThisItem.sale_qty : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno).Sum(a => a.sale_qty) + ThisItem.sale_qty;

                        // The cart rows for this item are serialized and parsed back into a
                        // separate list, so they can be regrouped before the cart is touched.
                        var itemlist = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno).ToList().ToJsonStr().ToJsonT<List<Item>>();
                        itemlist = itemlist == null ? new List<Item>() : itemlist;
                        ThisItem.delete = 2;
                        itemlist.Add(ThisItem);

                        var itemnew = new List<Item>();

                        // Tiers are taken from the largest buy_qty down, so big bundles use up the
                        // quantity first. For example, with a total of 7 and tiers of 5 and 2,
                        // this gives one bundle of 5, then one of 2, and leaves 0.
                        foreach (var p in spdetail.Where(a => a.item_subno == ThisItem?.item_subno).OrderByDescending(x => x.buy_qty).ToList())
                        {
                            if (p.new_saleprice > decimal.Zero)
                            {
                                var i2 = ThisItem.ToJsonStr().ToJsonT<Item>();
                                // s1 is the number of whole bundles that fit in the quantity still
                                // unassigned. A buy_qty of zero raises DivideByZeroException,
                                // which the catch at 108 rewraps.
                                var s1 = Math.Floor(item / p.buy_qty);
                                if (s1 > 0)
                                {
                                    // A tier is used only when its price is below ThisItem's
                                    // current price. Otherwise its bundles stay in the leftover
                                    // quantity.
                                    if (ThisItem.sale_price > p.new_saleprice)
                                    {
                                        i2.sale_price = p.new_saleprice;
                                        i2.sale_qty = s1 * p.buy_qty;
                                        i2.spec_flag = p.price_type;
                                        i2.spec_flowid = p.flow_id;

                                        // Full_amt is a per-bundle amount, so SubSpecAmt scales it
                                        // by the bundle count. For example, 2 bundles at 10 give
                                        // 20.
                                        if (p.Full_amt != decimal.Zero)
                                        {
                                            i2.IsSpecAmtFlag = true;
                                            i2.SubSpecAmt = s1 * p.Full_amt;
                                        }

                                        itemnew.Add(i2);

                                        item -= (s1 * p.buy_qty);
                                    }
                                }
                            }
                        }

                        // Quantity that fits no tier becomes one more row at ThisItem's unchanged
                        // price.
                        if (item > decimal.Zero)
                        {
                            var i2 = ThisItem.ToJsonStr().ToJsonT<Item>();
                            i2.sale_qty = item;
                            itemnew.Add(i2);
                        }

                        // Removing by item_subno drops both the copied cart rows and ThisItem,
                        // leaving only the regrouped rows.
                        itemlist.RemoveAll(a => a.item_subno == ThisItem.item_subno);
                        itemlist.AddRange(itemnew);
                        // itemlist1 takes every row marked with delete = 2, which is all regrouped
                        // rows, so the cart receives none of them back at 85.
                        var itemlist1 = itemlist.Where(a => a.delete == 2).ToList().ToJsonStr().ToJsonT<List<Item>>();
                        itemlist.RemoveAll(a => a.delete == 2);

                        if (ShoppingCartItem != null)
                        {
                            ShoppingCartItem.RemoveAll(a => a.item_subno == ThisItem.item_subno);
                            ShoppingCartItem.AddRange(itemlist);
                        }

                        // Several rows are handed on as split items, and a single row replaces
                        // ThisItem. With no rows, ThisItem stays as it was, apart from its delete
                        // marker.
                        if (itemlist1.Count > 1)
                        {
                            if (SplitItem != null && SplitItem.Count > 0)
                            {
                                BuySplitItem(itemlist1);
                            }
                            else
                            {
                                SplitItem.AddRange(itemlist1);
                            }
                        }
                        else if (itemlist1.Count == 1)
                        {
                            ThisItem = itemlist1.FirstOrDefault();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception joins the method name and the inner message with no separator
                // and does not keep the original exception.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        /// <summary>
        /// 会员专享
        /// </summary>
        /// <param name="BranchNo"></param>
        private void VipDiscountPrice(string BranchNo)
        {
            try
            {
                // Member-only pricing is skipped entirely when no member is attached.
                if (VipInfo != null)
                {
                    var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();

                    var promotionlist = PromotionList?.Where(a => a.price_type == "BB" && (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)))?.ToList();

                    // The candidate "BB" rows are further narrowed by WorkingDay before any member
                    // checks.
                    promotionlist = WorkingDay(promotionlist);

                    if (promotionlist != null && promotionlist.Count > 0)
                    {
                        var prom = promotionlist.Select(b => b.voucher_no).ToList();
                        // A voucher applies only if one of its detail rows has item_id equal to
                        // the member's card_type.
                        var spec = SpecDetailBakList.Where(a => prom.Contains(a.sheet_no))?.Where(b => b.item_id == VipInfo.card_type)?.Select(c => c.sheet_no)?.ToList();

                        if (spec != null && spec.Count > 0)
                        {
                            promotionlist = promotionlist.Where(b => spec.Contains(b.voucher_no)).ToList();

                            var promotion = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn))?.FirstOrDefault();

                            if (promotion != null)
                            {
                                decimal discountnumber = new decimal(0.00);

                                // This counts the quantity already in the cart for this item that
                                // is unflagged or already at member price. ThisItem's own quantity
                                // is not included.
                                var item = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "BB" || string.IsNullOrWhiteSpace(a.spec_flag)))?.Sum(a => a.sale_qty) == null ? decimal.Zero : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "BB" || string.IsNullOrWhiteSpace(a.spec_flag))).Sum(a => a.sale_qty);

                                //可抵扣金额
                                if (promotion.Deduct_jf > decimal.Zero)
                                {
                                    var jf = ThisItem.vip_integral;
                                    // jf1 is the points already committed: ThisItem's vip_integral
                                    // plus deduct_jf of cart rows flagged "AC" or "BB". jf3 is
                                    // what the member has left.
                                    var jf1 = (jf + ShoppingCartItem?.Where(a => a.spec_flag == "AC" || a.spec_flag == "BB")?.Sum(a => a.deduct_jf)).GetValueOrDefault();

                                    var jf3 = VipInfo.vip_integral - jf1;

                                    if (promotion.Deduct_jf > jf3)
                                    {
                                        return;
                                    }

                                    // This is the number of units the remaining points can pay
                                    // for. For example, 250 points left at a Deduct_jf of 100
                                    // gives 2.
                                    discountnumber = Math.Floor(jf3 / promotion.Deduct_jf);
                                }

                                //会员促销可享折扣次数
                                var PDvipflow = GetVipFlowList(VipInfo, promotion.outstart_date.ToString("yyyy-MM-dd HH:mm:ss"), promotion.outend_date.ToString("yyyy-MM-dd HH:mm:ss"), ThisItem?.item_subno, promotion.flow_id, ThisItem?.res_item_subno);
                                var endTime = Convert.ToDateTime(DateTime.Now.Date.ToString("yyyy-MM-dd") + " 23:59:59");
                                var VipFLowList = PDvipflow.Where(a => a.oper_date >= DateTime.Now.Date && a.oper_date <= endTime).ToList();

                                // Four limits must all have room: the per-purchase quantity, the
                                // overall quantity including sold_qty, today's uses against
                                // buy_qty, and the period's uses against Dm_times.
                                if (promotion.Onebuy_qty - item > 0 && promotion.Total_buyqty - (item + promotion.sold_qty) > 0 && promotion.buy_qty > VipFLowList.Count && promotion.Dm_times > PDvipflow.Count)
                                {
                                    decimal discountquantity = new decimal(0.00);
                                    decimal thisquantity = new decimal(0.00);
                                    var thisquantity1 = promotion.Onebuy_qty - item;
                                    var thisquantity2 = promotion.Total_buyqty - (item + promotion.sold_qty);

                                    // The discounted quantity is the smaller remainder. For
                                    // example, an Onebuy_qty of 5 with 2 in the cart leaves 3, and
                                    // a Total_buyqty of 10 with 6 sold and 2 in the cart leaves 2,
                                    // so 2 is used.
                                    if (thisquantity1 <= thisquantity2)
                                    {
                                        thisquantity = thisquantity1;
                                    }
                                    else
                                    {
                                        thisquantity = thisquantity2;
                                    }

                                    // When the rule deducts points, the point-affordable count
                                    // caps the quantity. Continuing the example above, a
                                    // discountnumber of 1 lowers 2 to 1.
                                    if (promotion.Deduct_jf > decimal.Zero && discountnumber <= thisquantity)
                                    {
                                        thisquantity = discountnumber;
                                    }

                                    var itemlist = new List<Item>();
                                    // The check multiplies source_price by discount as a rate,
                                    // while the new price comes from DiscountHandle, which also
                                    // takes discount_type into account.
                                    if (ThisItem.sale_price > (ThisItem.source_price * promotion.discount))
                                    {
                                        var item1 = ThisItem.ToJsonStr().ToJsonT<Item>();

                                        // If more is bought than the allowance, the item splits
                                        // into a discounted row of thisquantity units and a row at
                                        // the original price for the rest.
                                        if (item1.sale_qty > thisquantity)
                                        {
                                            discountquantity = thisquantity;
                                            item1.sale_qty = item1.sale_qty - thisquantity;

                                            var item2 = ThisItem.ToJsonStr().ToJsonT<Item>();
                                            item2.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                                            item2.sale_qty = discountquantity;
                                            item2.spec_flag = promotion.price_type;
                                            item2.spec_flowid = promotion.flow_id;
                                            item2.vip_integral = promotion.Deduct_jf;
                                            item2.vip_spec_integral = promotion.Spec_jf;
                                            itemlist.Add(item2);
                                            itemlist.Add(item1);

                                            // A non-empty SplitItem is merged through
                                            // BuySplitItem, while an empty one just receives both
                                            // rows.
                                            if (SplitItem != null && SplitItem.Count > 0)
                                            {
                                                BuySplitItem(itemlist);
                                            }
                                            else
                                            {
                                                SplitItem.AddRange(itemlist);
                                            }
                                        }
                                        else
                                        {
                                            // When the whole quantity fits the allowance, ThisItem
                                            // is repriced in place instead of being split.
                                            ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                                            ThisItem.spec_flag = promotion.price_type;
                                            ThisItem.spec_flowid = promotion.flow_id;
                                            ThisItem.vip_spec_integral = promotion.Spec_jf;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The method name and the inner message are concatenated, and the original
                // exception is not attached.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        /// <summary>
        /// 处理货源折促销
        /// </summary>
        /// <param name="promotion"></param>
        private void SupplyDiscountPriceHandle(PromotionDetail promotion)
        {
            try
            {
                // spec is ThisItem's non-member detail row in this voucher. When one exists, the
                // discount is not applied to ThisItem.
                var spec = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.Where(b => b.item_subno == ThisItem.item_subno)?.FirstOrDefault();
                var spec1 = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.ToList();

                // The item_subno values listed in the voucher's non-member details are left out of
                // both the quantity count and the repricing.
                var prom = spec1 != null ? spec1.Select(b => b.item_subno).ToList() : null;

                decimal item = new decimal(0.00);
                // Quantity counts rows of ShoppingCartItemOld from ThisItem's supplier whose item
                // is not listed. For example, 2 units of A and 2 of B count as 4, which meets a
                // buy_qty of 3.
                var itemlist = ShoppingCartItemOld?.Where(a => a.sup_id == ThisItem?.sup_id && !prom.Contains(a.item_subno))?.ToList();
                if (itemlist != null && itemlist.Count > 0)
                {
                    item = itemlist.Sum(a => a.sale_qty);
                }

                if (promotion.buy_qty <= item && spec == null)
                {
                    // Rows already flagged "BC" or "BD" are repriced unconditionally, while other
                    // rows change only if their current price is above the discounted level.
                    if (ThisItem.spec_flag == "BC" || ThisItem.spec_flag == "BD")
                    {
                        ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                        ThisItem.spec_flag = promotion.price_type;
                        ThisItem.spec_flowid = promotion.flow_id;
                    }
                    else if (ThisItem.sale_price > (ThisItem.source_price * promotion.discount))
                    {
                        ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                        ThisItem.spec_flag = promotion.price_type;
                        ThisItem.spec_flowid = promotion.flow_id;
                    }

                    // Cart rows for the same item get the same repricing rules as ThisItem, so the
                    // earlier units match the new one.
                    if (itemlist != null && itemlist.Count > 0)
                    {
                        foreach (var item2 in itemlist)
                        {
                            if (ThisItem.item_subno == item2.item_subno)
                            {
                                if (item2.spec_flag == "BC" || item2.spec_flag == "BD")
                                {
                                    item2.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, item2.source_price);
                                    item2.spec_flag = promotion.price_type;
                                    item2.spec_flowid = promotion.flow_id;
                                }
                                else if (item2.sale_price > (item2.source_price * promotion.discount))
                                {
                                    item2.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, item2.source_price);
                                    item2.spec_flag = promotion.price_type;
                                    item2.spec_flowid = promotion.flow_id;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other methods, only the method name and the message reach the caller.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
    }
}
