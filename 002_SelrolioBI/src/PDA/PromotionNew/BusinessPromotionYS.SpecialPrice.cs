/*
 * Applies three kinds of per-item special price to the current item ThisItem against the shopping
 * cart. Price type "AB" caps promotional units per purchase and in total. "AD" reprices every unit
 * once a quantity threshold is reached. "AF" gives the promotional price to one unit for each full
 * multiple of buy_qty. Each method gathers promotions for the branch matching BranchNo, the item's
 * item_subno and the current time slot, and uses the entry with the highest sn; results go back by
 * changing ThisItem in place, rewriting ShoppingCartItem lines, or handing split lines to
 * SplitItem directly or through BuySplitItem.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// Handles "AB" promotions, where only a limited number of units may be sold at the special
        /// price, and splits ThisItem into a promotional line and a normal-price line when its
        /// quantity exceeds what is left.
        /// </summary>
        private void SingleSpecialPrice(string BranchNo)
        {
            try
            {
                // The branch record supplies branch_id, which is what promotions are matched on,
                // rather than the branch number passed in.
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo ).FirstOrDefault();
                var promotionlist = PromotionList?.Where(a =>
                {
                    if (a.price_type == "AB")
                    {
                        if (a.item_subno == ThisItem?.item_subno && (a.branch_id == branch.branch_id))
                        {
                            return Timeslot(a.Instart_date, a.Inend_date);

                        }
                    }
                    return false;
                }).ToList();
                // Only this method passes the candidates through WorkingDay as well as Timeslot.
                promotionlist = WorkingDay(promotionlist);
                if (promotionlist != null && promotionlist.Count > 0)
                {
                    // When several promotions match, the one with the largest sn wins.
                    var PromotionDetail = promotionlist.Where(a => a.sn ==
                       promotionlist.Max(b => b.sn)
                    ).FirstOrDefault();
                    if (PromotionDetail != null)
                    {
                        // Counts units of this item already in the cart that are "AB" or carry no
                        // special flag; ThisItem itself is not included, and a null cart gives
                        // zero.
                        var buyqty = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "AB" || string.IsNullOrWhiteSpace(a.spec_flag))).Sum(b => b.sale_qty) == null ? decimal.Zero : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "AB" || string.IsNullOrWhiteSpace(a.spec_flag))).Sum(b => b.sale_qty);
                        // Both the per-purchase remainder and the promotion-wide remainder (total
                        // limit minus cart quantity and already sold quantity) must be positive,
                        // and the special price must be above zero.
                        if (PromotionDetail.Onebuy_qty - buyqty > 0 && (PromotionDetail.Total_buyqty - (buyqty + PromotionDetail.sold_qty)) > 0 && PromotionDetail.new_saleprice > 0)
                        {
                            decimal xz;
                            xz = new decimal();
                            decimal Onebuy_qty = PromotionDetail.Onebuy_qty - buyqty;
                            decimal Total_buyqty = (PromotionDetail.Total_buyqty - (buyqty + PromotionDetail.sold_qty));
                            // xz is the smaller remainder. Example: Onebuy_qty 5 with 2 in the
                            // cart leaves 3; Total_buyqty 100 with 96 sold and 2 in the cart
                            // leaves 2; so xz is 2.
                            if (Onebuy_qty <= Total_buyqty)
                            {
                                xz = Onebuy_qty;
                            }
                            else
                            {
                                xz = Total_buyqty;
                            }
                            List<Item> SplitItemlist = new List<Item>();
                            // The promotion is applied only when it lowers the price.
                            if (ThisItem.sale_price > PromotionDetail.new_saleprice)
                            {
                                decimal Buy_count;
                                Buy_count = new decimal();
                                Item SplitItem1;
                                // The JSON round trip yields two independent copies, so changing
                                // one split line leaves ThisItem and the other copy as they were.
                                SplitItem1 = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));
                                Item SplitItem2;
                                SplitItem2 = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));
                                // With xz 2 and a sale_qty of 5, the item is split into 2 units at
                                // the special price and 3 at the normal price; with a sale_qty of
                                // 2 or less, the whole item is repriced instead.
                                if (SplitItem1.sale_qty > xz)
                                {
                                    Buy_count = xz;
                                    SplitItem1.sale_qty = SplitItem1.sale_qty - xz;
                                    SplitItem2.sale_price = PromotionDetail.new_saleprice;
                                    SplitItem2.sale_qty = Buy_count;
                                    SplitItem2.spec_flag = PromotionDetail.price_type;
                                    SplitItem2.spec_flowid = PromotionDetail.flow_id;
                                    SplitItem2.vip_spec_integral = PromotionDetail.Spec_jf;
                                    // The promotional line is added before the remaining
                                    // normal-price line.
                                    SplitItemlist.Add(SplitItem2);
                                    SplitItemlist.Add(SplitItem1);
                                    // When SplitItem already holds lines, the new pair goes
                                    // through BuySplitItem; otherwise it is appended directly.
                                    if (this.SplitItem != null && this.SplitItem.Count > 0)
                                    {
                                        this.BuySplitItem(SplitItemlist);

                                    }
                                    else
                                    {
                                        this.SplitItem.AddRange(SplitItemlist);
                                    }
                                }
                                else
                                {
                                    // The whole quantity fits within the allowance, so ThisItem is
                                    // repriced in place and no split is made.
                                    ThisItem.vip_spec_integral = PromotionDetail.Spec_jf;
                                    ThisItem.sale_price = PromotionDetail.new_saleprice;
                                    ThisItem.spec_flag = PromotionDetail.price_type;
                                    ThisItem.spec_flowid = PromotionDetail.flow_id;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The caught exception is replaced by a new one whose message is a fixed prefix,
                // the method name and the original message.
                throw (new Exception("方法：" + System.Reflection.MethodInfo.GetCurrentMethod().Name + ex.Message));
            }
        }
        /// <summary>
        /// Handles "AD" promotions: once the item's total quantity reaches buy_qty, every unit of
        /// it, both in the cart and in ThisItem, gets the special price.
        /// </summary>
        private void FullQuantitySpecialPrice(string BranchNo)
        {
            try
            {
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();
                var promotionlist = PromotionList?.Where(a =>
                {
                    if (a.price_type == "AD")
                    {
                        if (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id)
                        {
                            return Timeslot(a.Instart_date, a.Inend_date);
                        }
                    }
                    return false;
                }).ToList();
                if (promotionlist != null && promotionlist.Count > 0)
                {
                    var PromotionDetail = promotionlist.Where(a => a.sn ==
                       promotionlist.Max(b => b.sn)
                    ).FirstOrDefault();
                    if (PromotionDetail != null)
                    {
                        // Unlike the "AB" count, this counts all cart lines of the item regardless
                        // of flag and adds ThisItem's own quantity.
                        var buyqty = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno).Sum(b => b.sale_qty) == null ? decimal.Zero + ThisItem.sale_qty : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno).Sum(b => b.sale_qty) + ThisItem.sale_qty;
                        // Example: buy_qty 3 with 2 units in the cart and 1 in ThisItem gives 3,
                        // so the threshold is met.
                        if (PromotionDetail.new_saleprice > decimal.Zero && PromotionDetail.buy_qty <= buyqty)
                        {
                            if (ThisItem.sale_price > PromotionDetail.new_saleprice)
                            {
                                ThisItem.sale_price = PromotionDetail.new_saleprice;
                                ThisItem.spec_flag = PromotionDetail.price_type;
                                ThisItem.spec_flowid = PromotionDetail.flow_id;
                            }
                            // Cart lines for the same item are repriced too, but only those
                            // currently dearer than the special price.
                            if (ShoppingCartItem != null && ShoppingCartItem.Count > 0)
                            {
                                foreach (var Itemss in ShoppingCartItem)
                                {
                                    if (Itemss.item_subno == ThisItem.item_subno && Itemss.sale_price > PromotionDetail.new_saleprice)
                                    {
                                        Itemss.sale_price = PromotionDetail.new_saleprice;
                                        Itemss.spec_flag = PromotionDetail.price_type;
                                        Itemss.spec_flowid = PromotionDetail.flow_id;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("方法：" + System.Reflection.MethodInfo.GetCurrentMethod().Name + ex.Message));
            }
        }
        /// <summary>
        /// Handles "AF" promotions: for every full multiple of buy_qty in the item's total
        /// quantity, one unit gets the special price. The cart lines and ThisItem are rebuilt from
        /// split copies.
        /// </summary>
        private void MultipleSpecialPrice(string BranchNo)
        {
            try
            {
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();
                var promotionlist = PromotionList?.Where(a =>
                {
                    if (a.price_type == "AF")
                    {
                        if (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id)
                        {
                            return Timeslot(a.Instart_date, a.Inend_date);
                        }
                    }
                    return false;
                }).ToList();
                if (promotionlist != null && promotionlist.Count > 0)
                {
                    var PromotionDetail = promotionlist.Where(a => a.sn ==
                       promotionlist.Max(b => b.sn)
                    ).FirstOrDefault();
                    if (PromotionDetail != null)
                    {
                        var buyqty = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno).Sum(b => b.sale_qty) == null ? decimal.Zero + ThisItem.sale_qty : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno).Sum(b => b.sale_qty) + ThisItem.sale_qty;
                        // At least one full multiple of buy_qty is needed before any unit is
                        // discounted.
                        if (buyqty / PromotionDetail.buy_qty >= decimal.One)
                        {
                            // Works on JSON copies of the item's cart lines, so the cart's own
                            // objects are not changed while splitting.
                            List<Item> SplitItemList = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno)?.ToList().ToJsonStr().ToJsonT<List<Item>>();
                            if (SplitItemList == null)
                            {
                                SplitItemList = new List<Item>();
                            }
                            // SplitItemList1 refers to the same list, so ThisItem1 is added to the
                            // copied cart lines.
                            List<Item> SplitItemList1 = SplitItemList;
                            var ThisItem1 = ThisItem.ToJsonStr().ToJsonT<Item>();
                            // delete = 2 marks ThisItem and any line split off from it, so those
                            // lines can be taken back out later; delete = 1 marks lines that have
                            // been used up.
                            ThisItem1.delete = 2;
                            SplitItemList1.Add(ThisItem1);
                            // zbz is the number of units due the special price. Example: 4 units
                            // with buy_qty 2 gives 2; 5 units gives 2 as well.
                            decimal zbz = Math.Floor(buyqty / PromotionDetail.buy_qty);
                            var SplitItemLists1 = SplitItemList1.Where(b => b.spec_flag == "AF").ToList();
                            // Units already flagged "AF" count toward the entitlement, so lssl is
                            // how many more units still need the special price.
                            var lssl = zbz - SplitItemLists1.Sum(a => a.sale_qty);
                            if (lssl>0)
                            {
                                decimal Buy_count;
                                Buy_count = new decimal();
                                List<Item> SplitItemList2 = new List<Item>();
                                decimal new_saleprice = PromotionDetail.new_saleprice;
                                // Dearer lines are discounted first; the sort is stable, so lines
                                // of equal price keep cart order with ThisItem last.
                                var SplitItemLists2 = SplitItemList1.Where(b => b.spec_flag != "AF")
                                    .OrderByDescending(b => b.sale_price).ToList();
                                foreach (var Item in SplitItemLists2)
                                {
                                    // The copy is taken before the original's quantity or delete
                                    // mark changes, so a copy of ThisItem1 keeps delete = 2.
                                    var SplitItem = Item.ToJsonStr().ToJsonT<Item>();
                                    // Lines already at or below the special price are not
                                    // discounted, and because of the descending order neither are
                                    // any later ones.
                                    if (Item.sale_price <= PromotionDetail.new_saleprice)
                                    {
                                        break;
                                    }
                                    // Only part of this line is needed: it keeps the rest and lssl
                                    // is used up.
                                    if (Item.sale_qty > lssl)
                                    {
                                        Buy_count = lssl;
                                        Item.sale_qty = Item.sale_qty - lssl;
                                        lssl = decimal.Zero;
                                    }
                                    else if (Item.sale_qty == lssl)
                                    {
                                        Buy_count = lssl;
                                        Item.delete = 1;
                                        lssl = decimal.Zero;
                                    }
                                    else if (Item.sale_qty < lssl)
                                    {
                                        lssl = lssl - Item.sale_qty;
                                        Buy_count = Item.sale_qty;
                                        Item.delete = 1;
                                    }
                                    SplitItem.sale_price = new_saleprice;
                                    SplitItem.sale_qty = Buy_count;
                                    SplitItem.spec_flag = PromotionDetail.price_type;
                                    SplitItem.spec_flowid = PromotionDetail.flow_id;
                                    SplitItemList2.Add(SplitItem);
                                    if (lssl == decimal.Zero)
                                    {
                                        break;
                                    }
                                }
                                // Removes the fully used lines; the rebuilt list is promotional
                                // copies, then remaining normal-price lines, then lines already
                                // flagged "AF".
                                SplitItemLists2.RemoveAll(a => a.delete == 1);
                                SplitItemList2.AddRange(SplitItemLists2);
                                var SplitItemLists = SplitItemList2;
                                SplitItemLists.AddRange(SplitItemLists1);
                                // Lines derived from ThisItem are copied out here, then taken off
                                // the list that goes back into the cart.
                                var Splitss1 = SplitItemLists.Where(a => a.delete == 2).ToList()
                                    .ToJsonStr().ToJsonT<List<Item>>();
                                SplitItemLists.RemoveAll(a => a.delete == 2);
                                if (ShoppingCartItem != null)
                                {
                                    // All cart lines for this item are replaced by the rebuilt
                                    // copies.
                                    ShoppingCartItem.RemoveAll(a => a.item_subno == ThisItem.item_subno);
                                    ShoppingCartItem.AddRange(SplitItemLists);
                                }
                                // With two or more lines from ThisItem (a promotional part and a
                                // normal part), they go to SplitItem the same way as in the "AB"
                                // case.
                                if (Splitss1.Count > 1)
                                {
                                    if (this.SplitItem != null && this.SplitItem.Count > 0)
                                    {
                                        this.BuySplitItem(Splitss1);

                                    }
                                    else
                                    {
                                        this.SplitItem.AddRange(Splitss1);
                                    }
                                }
                                else if (Splitss1.Count == 1)
                                {
                                    // With a single line, ThisItem is replaced by it. Example:
                                    // cart 3 at 10 and ThisItem 1 at 10 with buy_qty 2 leaves the
                                    // cart with 2 promotional units and 1 normal, and ThisItem
                                    // stays 1 unit at 10.
                                    ThisItem = Splitss1.FirstOrDefault();
                                }
                            }

                        }


                    }
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("方法：" + System.Reflection.MethodInfo.GetCurrentMethod().Name + ex.Message));
            }
        }
    }
}
