/*
 * Rewrites shopping-cart rows so that items covered by mixed-code promotions carry promotional
 * prices and the fields naming the applied promotion. CombinationTobase moves requested quantities
 * out of EquallyShoppingCartItem into new rows at the combination price. BlendAtmPromotion
 * rebuilds BlendShoppingCartItem from that cart and applies amount-off tiers, spreading the
 * deduction over units. BlendDiscountPromotion then reprices rows already in
 * BlendShoppingCartItem, so that list must exist first. Per voucher, tiers are tried from the
 * highest full_amt down and at most one is applied, comparing summed quantities of rows flagged
 * IsSpecPriceFlag "1" against full_amt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Model;
using Selrolio.Model.Erp;
using Selrolio.Lib.Helper;
using Selrolio.BI;

using Selrolio.Lib;
using Selrolio.DI;
using System.Collections.Concurrent;
using System.Reflection;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// 合并编码 加入到基础购物车中计算
        /// </summary>
        private void CombinationTobase(List<decimal> list, List<PromotionDetail> sheetObj, List<PromotionDetail> dt)
        {
            // list[i] is a multiplier for the voucher and promotion id in sheetObj[i], so both
            // lists are read by the same index and sheetObj needs at least as many entries as
            // list.
            List<PromotionDetail> itemLists = new List<PromotionDetail>();
            for (int i = 0; i < list.Count(); i++)
            {
                if (list[i] == 0) continue;
                foreach (var a in dt.Where(o => o.voucher_no == sheetObj[i].voucher_no && o.PromId == sheetObj[i].PromId).ToList())
                {
                    PromotionDetail pte = new PromotionDetail();
                    pte.price_type = a.price_type;
                    pte.flow_id = a.flow_id;
                    pte.item_subno = a.item_subno;
                    // Example: a combination needing 2 of an item, taken 3 times, asks for 6
                    // units.
                    pte.buy_qty = a.buy_qty * list[i];
                    pte.new_saleprice = a.new_saleprice;
                    itemLists.Add(pte);
                }

            }

            #region        组合优先处理
            //购物车里面添加商品

            List<Item> item = new List<Item>();
            // Each demand is filled from flagged cart rows of the same item_subno, highest
            // sale_price first.
            foreach (var p in itemLists)
            {
                var item_subno = p.item_subno;
                var buy_qty = p.buy_qty;
                var new_saleprice = p.new_saleprice;

                List<Item> shopItemFirst =
                    EquallyShoppingCartItem.Where(a => a.item_subno == item_subno && a.IsSpecPriceFlag == "1").OrderByDescending(a => a.sale_price).ToList();
                //判断当前购物车内的金额是否大于当前的商品金额
                for (var i = 0; i < shopItemFirst.Count(); i++)
                {
                    Item items = new Item();
                    // The new row starts from a JSON round trip of the cart row, then gets
                    // quantity, price and promotion fields overwritten below.
                    items = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(shopItemFirst[i]));
                    decimal countqty = 0;
                    // A larger row is reduced in place and stays in the cart; an equal or smaller
                    // row is removed, and any rest of the demand moves on. Example: demand 5
                    // against rows of 3 and 4 gives new rows of 3 and 2, removes the first row and
                    // leaves the second with 2.
                    if (shopItemFirst[i].sale_qty > buy_qty)
                    {
                        countqty = buy_qty;
                        shopItemFirst[i].sale_qty = shopItemFirst[i].sale_qty - buy_qty;
                        buy_qty = 0;
                    }
                    else if (shopItemFirst[i].sale_qty == buy_qty)
                    {
                        countqty = buy_qty;
                        EquallyShoppingCartItem.Remove(shopItemFirst[i]);
                        shopItemFirst.RemoveAt(i);
                        // Removal shifts later rows down, so the index steps back to reach the
                        // next row.
                        i--;
                        buy_qty = 0;
                    }
                    else if (shopItemFirst[i].sale_qty < buy_qty)
                    {
                        buy_qty = buy_qty - shopItemFirst[i].sale_qty;
                        countqty = shopItemFirst[i].sale_qty;
                        EquallyShoppingCartItem.Remove(shopItemFirst[i]);
                        shopItemFirst.RemoveAt(i);
                        i--;
                    }
                    items.sale_price = new_saleprice;
                    items.sale_qty = countqty;
                    items.spec_flag = p.price_type;
                    items.spec_flowid = p.flow_id;
                    item.Add(items);
                    // Demand left over after all matching rows is not filled anywhere else.
                    if (buy_qty == 0)
                    {
                        break;
                    }
                }
            }

            // New rows join the cart only after every demand is handled, so a later demand for the
            // same item cannot consume rows just repriced.
            EquallyShoppingCartItem.AddRange(item);
            #endregion
        }



        /// <summary>
        /// 合并编码1满足单笔消费多少钱，直接减多少钱
        /// </summary>
        private void BlendAtmPromotion(string BranchNo)
        {
            try
            {
                #region //通过筛选活动类型减去剩余的部分返回成购物车
                // BlendShoppingCartItem is rebuilt from EquallyShoppingCartItem before any early
                // return, so it is set even when no branch or promotion matches.
                var com_item = JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(EquallyShoppingCartItem));
                //购物车里面添加商品
                BlendShoppingCartItem = new List<Item>();
                BlendShoppingCartItem.AddRange(com_item);//所有商品

                //通过当前所在的门店 筛选所有返利活动
                var branch = ThisBranchInfo?.Where(o => o.branch_no == BranchNo)?.FirstOrDefault();
                if (branch == null)
                {
                    return;
                }

                // No price_type or time-window filter is applied here, unlike
                // BlendDiscountPromotion.
                var MostFanliList = PromotionList.Where(o => o.branch_id == branch.branch_id).ToList();
                if (MostFanliList == null || MostFanliList.Count() == 0)
                {
                    return;
                }

                //本部分单是相同的
                var sheetObj = MostFanliList.GroupBy(t => t.voucher_no).Select(m => new PromotionDetail { voucher_no = m.Key }).ToList();
                // Each distinct voucher_no is one sheet: its promotion rows give the item codes,
                // its spec rows the tiers.
                for (int j = 0; j < sheetObj.Count(); j++)
                {
                    //本次活动集合
                    var thisFAPromotionList =
                     MostFanliList.Where(a => a.voucher_no == sheetObj[j].voucher_no).ToList();
                    //本次的活动优惠券信息
                    var thisSpecDetailList =
                      SpecDetailBakList.Where(a => a.sheet_no == sheetObj[j].voucher_no).OrderByDescending(b => b.full_amt).ToList();

                    //活动符合的商品总数
                    var BlendShoppingCartItemTWO = BlendShoppingCartItem.Where(t => t.IsSpecPriceFlag == "1").GroupBy(t =>
                        new { t1 = t.item_no, t.item_subno }).Select(m => new Item
                    {
                        item_no = m.Key.t1,
                        item_subno = m.Key.item_subno,
                        sale_qty = m.Sum(o => o.sale_qty),//商品合并销售数量
                        yuqty = m.Sum(o => o.sale_qty)//商品合并销售数量
                    }).ToList();

                    decimal discount = 0;

                    //本次活动商品
                    List<Item> ItemFirstSum = new List<Item>();
                    List<Item> item = new List<Item>();

                    // discount counts units, not money: the summed flagged quantities of every
                    // item named in the voucher; ItemFirstSum collects copies of those rows for
                    // repricing.
                    foreach (var item1 in thisFAPromotionList)
                    {
                        var ItemFirst = BlendShoppingCartItemTWO.Where(a => a.item_subno == item1.item_subno)?.FirstOrDefault();
                        if (ItemFirst != null)
                        {
                            discount += ItemFirst.sale_qty;

                            var ItemList = BlendShoppingCartItem.Where(a => a.item_subno == item1.item_subno && a.IsSpecPriceFlag == "1").ToList();

                            ItemFirstSum.AddRange(JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(ItemList)));
                        }
                    }

                    foreach (var spec in thisSpecDetailList)
                    {
                        //达到了单笔满减的统一
                        if (spec.full_amt <= discount)
                        {
                            // cs is how often the tier is reached, re3 the units to reprice.
                            // Example: full_amt 3, deduct_amt 10, discount 7 gives cs 2, re3 6 and
                            // a total deduction of 20.
                            decimal cs = Math.Floor(discount / spec.full_amt);//全额满减的数量
                            var re3 = spec.full_amt * cs;//卷上的金额数量
                            // The second OrderByDescending becomes the primary key; LINQ ordering
                            // is stable, so equal prices stay in sale_qty descending order.
                            var com_item1 = CombinationPromotionItem(ItemFirstSum).OrderByDescending(a => a.sale_qty).OrderByDescending(a => a.sale_price).ToList();
                            var itemsalepriceqty = spec.full_amt * cs;
                            decimal changeString = 0;
                            decimal changeprice = spec.deduct_amt * cs;
                            for (var t = 0; t < com_item1.Count(); t++)
                            {
                                if (re3 != 0 && itemsalepriceqty > 0)
                                {
                                    // Divides the deduction left by the count left, rounded to
                                    // cents, counting down once per row visited, not per unit.
                                    // Example: first row 3.33 (20/6), leaving 16.67 over 5; next
                                    // row 3.33, leaving 13.34 over 4.
                                    changeString = Math.Round(1 / itemsalepriceqty * changeprice, 2);
                                    itemsalepriceqty = itemsalepriceqty - 1;
                                    changeprice = changeprice - changeString;
                                }

                                //满足条件销价低于现价
                                if (changeString >= com_item1[t].sale_price)
                                {
                                    // A row priced at or below its share is left unchanged, though
                                    // that share has already been taken from the remainder above.
                                    continue;
                                }
                                Item items = new Item();

                                items = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(com_item1[t]));
                                decimal countqty = 0;
                                // Same split as CombinationTobase: the new row takes min(sale_qty,
                                // re3) units at changeString; a partly used row stays with its
                                // reduced quantity.
                                if (com_item1[t].sale_qty > re3)
                                {
                                    countqty = re3;
                                    com_item1[t].sale_qty = com_item1[t].sale_qty - re3;
                                    re3 = 0;
                                }
                                else if (com_item1[t].sale_qty == re3)
                                {
                                    countqty = re3;
                                    com_item1.RemoveAt(t);
                                    t--;
                                    re3 = 0;
                                }
                                else if (com_item1[t].sale_qty < re3)
                                {
                                    re3 = re3 - com_item1[t].sale_qty;
                                    countqty = com_item1[t].sale_qty;
                                    com_item1.RemoveAt(t);
                                    t--;
                                }
                                // The voucher's first promotion row supplies the price_type and
                                // flow_id stamped on repriced rows.
                                items.sale_price = changeString;
                                items.sale_qty = countqty;
                                items.spec_flag = thisFAPromotionList[0].price_type;
                                items.spec_flowid = thisFAPromotionList[0].flow_id;
                                item.Add(items);
                                if (re3 == 0)
                                {
                                    break;
                                }
                            }
                            // Skipped, untouched and partly used rows go back so their remaining
                            // units stay at the old price.
                            item.AddRange(com_item1);
                            foreach (var FAitem in thisFAPromotionList)
                            {
                                // Every cart row with these item codes is removed, whatever its
                                // IsSpecPriceFlag.
                                BlendShoppingCartItem.RemoveAll(a => a.item_subno == FAitem.item_subno);
                            }
                            BlendShoppingCartItem.AddRange(item);
                            var com_items2 = BlendShoppingCartItem.Where(a => thisFAPromotionList.Select(b => b.item_subno).Contains(a.item_subno)).ToList();

                            // These checks sum sale_price values, not price times quantity,
                            // against full_amt * cs; on a mismatch, or when Shareatm already
                            // totals the deduction, nothing more is written.
                            if (com_items2.Sum(o => o.sale_price) != (spec.full_amt * cs))
                            {
                                break;
                            }
                            var items2 = com_items2.Sum(o => o.Shareatm);
                            if (items2 == (spec.deduct_amt * cs))
                            {
                                break;
                            }
                            var remainingShareAmt = (spec.deduct_amt * cs) - items2;
                            //最后一条去加这个金额
                            foreach (var s in com_items2.OrderByDescending(a => a.sale_qty).OrderByDescending(a => a.sale_price))
                            {
                                // The gap between deduct_amt * cs and summed Shareatm replaces the
                                // Shareatm of the row that sorts first by price.
                                s.Shareatm = remainingShareAmt;
                                break;
                            }
                            // Lower tiers of this voucher are not tried once one tier is applied.
                            break;
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with the method name before the original message;
                // the original exception is not attached as inner exception.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        /// <summary>
        /// 整单满减,没有金额优惠分摊，独立计算就可以。
        /// </summary>
        private void BlendDiscountPromotion(string BranchNo)
        {


            // Uses BlendShoppingCartItem as it stands; if it is null the query below throws and
            // the catch rewraps it.
            try
            {
                //通过当前所在的门店 筛选所有返利活动
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();
                if (branch == null)
                {
                    return;
                }
                // Only "FB" promotions of this branch whose dates pass Timeslot take part.
                var MostFanliList = PromotionList.Where(a => a.price_type == "FB" && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)).ToList();
                if (MostFanliList == null || MostFanliList.Count() == 0)
                {
                    return;
                }

                var sheetObj = MostFanliList.GroupBy(t => t.voucher_no).Select(m => new PromotionDetail { voucher_no = m.Key }).ToList();
                //本部分单是相同的
                for (int j = 0; j < sheetObj.Count(); j++)
                {
                    //本次活动集合
                    var thisFAPromotionList =
                       MostFanliList.Where(a => a.voucher_no == sheetObj[j].voucher_no).ToList();

                    //本次的活动优惠券信息
                    var thisSpecDetailList =
                      SpecDetailBakList.Where(a => a.sheet_no == sheetObj[j].voucher_no).OrderByDescending(b => b.full_amt).ToList();

                    //原始的商品信息

                    //活动符合的商品总数

                    var BlendShoppingCartItemTWO = BlendShoppingCartItem.Where(t => t.IsSpecPriceFlag == "1").GroupBy(t =>
                        new { t1 = t.item_no, t.item_subno }).Select(m => new Item
                    {
                        item_no = m.Key.t1,
                        item_subno = m.Key.item_subno,
                        sale_qty = m.Sum(o => o.sale_qty),//商品合并销售数量
                        yuqty = m.Sum(o => o.sale_qty)//商品合并销售数量
                        //只加这种数量 其他数量活动不能用
                    }).ToList();

                    // As in BlendAtmPromotion, discount is a unit count and item holds copies of
                    // the voucher's flagged rows.
                    decimal discount = 0;

                    List<Item> item = new List<Item>();

                    //活动全部商品求和后
                    foreach (var item1 in thisFAPromotionList)
                    {
                        var ItemFirst = BlendShoppingCartItemTWO.Where(a => a.item_subno == item1.item_subno)?.FirstOrDefault();
                        if (ItemFirst != null)
                        {
                            discount += ItemFirst.sale_qty;

                            var ItemList = BlendShoppingCartItem.Where(a => a.item_subno == item1.item_subno && a.IsSpecPriceFlag == "1").ToList();

                            item.AddRange(JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(ItemList)));
                        }
                    }


                    foreach (var spec in thisSpecDetailList)
                    {
                        if (spec.full_amt <= discount)
                        {
                            //对商品组价格排序
                            var com_item1 = item.OrderByDescending(a => a.sale_price).ToList();


                            for (var t = 0; t < com_item1.Count(); t++)
                            {
                                // The price comes from source_price, not the current sale_price,
                                // using the tier's discount and the first promotion row's
                                // discount_type.
                                var realprice = DiscountHandle(thisFAPromotionList[0].discount_type, spec.discount, com_item1[t].source_price);

                                // A row already at or below the computed price keeps its price and
                                // promotion fields.
                                if (realprice >= com_item1[t].sale_price)
                                    continue;
                                // com_item1 holds the same objects as item, so these changes reach
                                // the rows put back in the cart.
                                com_item1[t].sale_price = realprice;
                                com_item1[t].spec_flag = thisFAPromotionList[0].price_type;
                                com_item1[t].spec_flowid = thisFAPromotionList[0].flow_id;
                            }
                            //将活动商品先从购物车移除
                            foreach (var FAitem in thisFAPromotionList)
                            {
                                // Only flagged rows are removed, so unflagged rows of these items
                                // stay beside the repriced copies.
                                BlendShoppingCartItem.RemoveAll(a => a.item_subno == FAitem.item_subno && a.IsSpecPriceFlag == "1");
                            }


                            //把优惠的价格方法购物车内
                            BlendShoppingCartItem.AddRange(item);
                            // Only the highest tier reached is applied per voucher.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
    }
}
