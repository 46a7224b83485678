/*
 * Applies two kinds of promotion to the current item, ThisItem, for one branch, using the shared
 * PromotionList, ThisBranchInfo, VipInfo, SpecDetailBakList and ShoppingCartItem state.
 * SupplyDiscountPrice filters "BE" promotions keyed by the item's sup_id. It picks the highest-sn
 * one by member, non-member or general flag and passes it to SupplyDiscountPriceHandle.
 * MDSpecialPrice takes the highest-sn active "AA" promotion for the item's item_subno and works
 * out how many units may still get the promotional price. It then either reprices ThisItem or
 * splits it into a discounted line and a full-price line passed on through SplitItem.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        #region 厂商定价

        /// <summary>
        /// 厂商定价
        /// </summary>
        /// <param name="BranchNo"></param>
        private void SupplyDiscountPrice(string BranchNo)
        {
            try
            {
                #region 时间特价类 
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();//当前门店信息
                // Only promotions with price_type "BE" qualify, matched on the item's sup_id
                // rather than its item_subno, limited to this branch and to those accepted by
                // Timeslot.
                var promotionlist = PromotionList?.Where(a => a.price_type=="BE" && a.item_id == ThisItem?.sup_id && a.branch_id==branch.branch_id
                && Timeslot(a.outstart_date, a.outend_date)).ToList();       //初始化时间特价类厂商编号

                promotionlist = WorkingDay(promotionlist);//根据星期计算出活动

                // When filtering leaves nothing, the method ends without touching the item.
                if (promotionlist != null && promotionlist.Count > 0)
                {
                    #region 会员价

                    if (VipInfo != null)
                    {
                        //查选出会员专属的所有活动
                        var vip_prom = promotionlist.Where(a => a.other_flag == "10" || a.other_flag == "11").ToList();
                        // With a member present but no promotion flagged "10" or "11", control
                        // falls through to the general "00"/"01" pass below.
                        if (vip_prom != null && vip_prom.Count > 0)
                        {
                            //让活动号快速检索其中含有的品牌Id（主）
                            List<string> prom = vip_prom.Select(b => b.voucher_no).ToList();
                            //查出会员专属的所有限定条件
                            List<string> spec = SpecDetailBakList.Where(a => prom.Contains(a.sheet_no)).Where(b => b.vip_flag == "1" && b.item_id == VipInfo.card_type).Select(c => c.sheet_no).ToList();

                            // A member promotion counts only if SpecDetailBakList holds a row for
                            // its voucher_no with vip_flag "1" and item_id equal to the member's
                            // card_type; with no such row, the general pass runs instead.
                            if (spec != null && spec.Count > 0)
                            {
                                vip_prom = vip_prom.Where(b => spec.Contains(b.voucher_no)).ToList();

                                // Highest sn wins; on ties the first in list order is taken, so sn
                                // values 3, 7, 7 pick the first 7.
                                var m = vip_prom?.Where(a => a.sn == vip_prom.Max(b => b.sn)).FirstOrDefault();
                                if (m != null)
                                {
                                    if (m.other_flag != "11")
                                    {
                                        SupplyDiscountPriceHandle(m);
                                    }
                                    else
                                    {
                                        //如果会员数据查询出是选择不是会员执行这件事
                                        var promotionlist2 = PromotionList?.Where(a => (a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now || a.price_type == "AB") && a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id).ToList();
                                        promotionlist2 = WorkingDay(promotionlist2);

                                        // Max is evaluated only inside the lambda, so an empty
                                        // list never calls it and FirstOrDefault yields null,
                                        // while any element makes the first one match. The test
                                        // therefore applies m only when the item has no current
                                        // "AA" or undated "AB" promotion left after WorkingDay.
                                        if (promotionlist2.Where(a => a.sn == promotionlist2.Max(b => b.sn))?.FirstOrDefault() == null)
                                        {
                                            SupplyDiscountPriceHandle(m);
                                        }
                                    }
                                }
                                // Returning here keeps the general "00"/"01" pass from applying a
                                // second promotion once a member promotion has been chosen.
                                return;
                            }
                        }
                    }
                    else
                    {
                        //查出错误的会员专属活动
                        var wrong_vip_prom = promotionlist.Where(a => a.other_flag == "20").ToList();
                        if (wrong_vip_prom != null && wrong_vip_prom.Count > 0)
                        {
                            var r = wrong_vip_prom.Where(a => a.sn == wrong_vip_prom.Max(b => b.sn)).FirstOrDefault();
                            if (r != null)
                            {
                                SupplyDiscountPriceHandle(r);
                            }
                            // Any "20" promotion for a non-member ends the method, so general
                            // promotions are then skipped.
                            return;
                        }
                    }
                    #endregion

                    // Flags "00" and "01" are handled the same way as "10" and "11" above, without
                    // the card-type check.
                    var all_prom = promotionlist.Where(a => a.other_flag == "00" || a.other_flag == "01").ToList();
                    if (all_prom != null && all_prom.Count > 0)
                    {
                        var s = all_prom.Where(a => a.sn == all_prom.Max(b => b.sn)).FirstOrDefault();
                        if (s != null)
                        {
                            if (s.other_flag != "01")
                            {
                                SupplyDiscountPriceHandle(s);
                            }

                            else if (s.other_flag == "01")
                            {
                                var promotionlist2 = PromotionList?.Where(a => (a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now || a.price_type == "AB") && a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id).ToList();
                                promotionlist2 = WorkingDay(promotionlist2);

                                // Same emptiness test as in the member path: s is applied only
                                // when no "AA"/"AB" promotion exists for the item.
                                if (promotionlist2.Where(a => a.sn == promotionlist2.Max(b => b.sn))?.FirstOrDefault() == null)
                                {
                                    SupplyDiscountPriceHandle(s);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message is the method name
                // followed by the original message.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
        #endregion

        #region 厂家限定

        /// <summary>
        /// 厂家限定
        /// </summary>
        /// <param name="BranchNo"></param>
        private void MDSpecialPrice(string BranchNo)
        {
            try
            {
                #region 清仓沽售

                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();//当前门店信息

                var promotionlist = PromotionList?.Where(a => a.price_type == "AA" && a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now).ToList();//可以使用的清仓沽售促销

                if (promotionlist != null && promotionlist.Count > 0)
                {
                    // Taking only the highest-sn promotion means one "AA" offer is applied per
                    // item.
                    var m = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn)).FirstOrDefault();
                    //参加者时间段最大的防止购物车有两个同一个商品优惠券

                    if (m != null)
                    {
                        //看购物车有无此折扣商品 无则加有则不加
                        var buyqty = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "AA" || string.IsNullOrWhiteSpace(a.spec_flag)))?.Sum(b => b.sale_qty) == null ? decimal.Zero : ShoppingCartItem.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "AA" || string.IsNullOrWhiteSpace(a.spec_flag))).Sum(b => b.sale_qty);

                        // All three must be positive: the per-purchase limit left after the cart,
                        // the total stock left after cart and sold units, and the promotional
                        // price. Example: Onebuy_qty 5, cart 2, Total_buyqty 100, sold_qty 95
                        // gives 3 and 3.
                        if (m.Onebuy_qty - buyqty > decimal.Zero && m.Total_buyqty - (buyqty + m.sold_qty) > decimal.Zero && m.new_saleprice > decimal.Zero)
                        {
                            //限购不为空証明有限购
                            //1单次1单品限量限时出售
                            decimal goods_qty = 0;//允许购物数量
                            // goods_qty ends as the smaller of the two remaining limits, for
                            // example 3 and 8 give 3.
                            decimal sc_qty = m.Onebuy_qty - buyqty;//个人限购-购物车本身数量
                            decimal tb_qty = m.Total_buyqty - (buyqty + m.sold_qty);//统购-卖掉数量
                            //判断购物个数减存
                            if (sc_qty <= tb_qty)
                            {
                                //小于或等于桌面库存
                                goods_qty = sc_qty;
                            }
                            else
                            {
                                goods_qty = tb_qty;
                            }

                            List<Item> it = new List<Item>();
                            // The promotion applies only when it lowers the price; otherwise
                            // ThisItem is left unchanged.
                            if (ThisItem.sale_price > m.new_saleprice)
                            {
                                decimal sale_qty = 0;
                                // Both lines start from ThisItem's JSON form and are then edited
                                // separately.
                                Item it_1 = ThisItem.ToJsonStr().ToJsonT<Item>();
                                Item it_2 = ThisItem.ToJsonStr().ToJsonT<Item>();
                                // Example: sale_qty 4 with goods_qty 3 gives it_2 with 3 units at
                                // new_saleprice and it_1 with 1 unit at the old price. At exactly
                                // 3 or fewer units, the whole line is repriced instead.
                                if (it_1.sale_qty > goods_qty)
                                {
                                    sale_qty = goods_qty;
                                    it_1.sale_qty = it_1.sale_qty - goods_qty;
                                    it_2.sale_price = m.new_saleprice;
                                    it_2.sale_qty = sale_qty;
                                    // spec_flag and spec_flowid mark the line with the promotion's
                                    // type and flow so later cart sums recognise "AA" units.
                                    it_2.spec_flag = m.price_type;
                                    it_2.spec_flowid = m.flow_id;
                                    // The discounted line is added before the full-price
                                    // remainder.
                                    it.Add(it_2);
                                    it.Add(it_1);
                                    // An existing SplitItem list is handed to BuySplitItem
                                    // together with the new pair; an empty one simply receives the
                                    // pair.
                                    if (SplitItem != null && SplitItem.Count > 0)
                                    {
                                        BuySplitItem(it);
                                    }
                                    else
                                    {
                                        SplitItem.AddRange(it);
                                    }
                                   
                                }
                                else
                                {
                                    // When all units fit within the allowance, ThisItem itself
                                    // carries the promotional price, type and flow id.
                                    ThisItem.sale_price = m.new_saleprice;
                                    ThisItem.spec_flag = m.price_type;
                                    ThisItem.spec_flowid = m.flow_id;
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported the same way as in SupplyDiscountPrice, prefixed with this
                // method's name.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        #endregion
    }
}
