/*
 * Applies member-related price rules to the current cart line (ThisItem). Category and brand
 * discounts set sale_price, spec_flag and spec_flowid on ThisItem and on matching lines of
 * ShoppingCartItemOld. A member special price of type "AC" can split ThisItem into a promotional
 * line and a regular-priced line. All three rules read voucher exclusions or card-type entries
 * from SpecDetailBakList, and each rethrows failures with its method name at the front of the
 * message. When the member price covers only part of the line, BuySplitItem merges the pieces into
 * SplitItem, matching them against existing split lines from the highest price down.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        #region 金银珠宝特殊处理
        /// <summary>
        /// 品类
        /// 金银珠宝没有买件数限制
        /// 金额计算执行顺序，16466-》16462-》16338-》16036-》16035
        /// 1:只要有16462价格的商品进来，16036就不起效，已有16036，16462就起效
        /// 2：会员价促销分摊会促销的明细的数量，非会员的限制
        /// 
        /// 16462采买超出之后变回11备注
        /// </summary>
        /// <param name="promotion"></param>
        private void ClassDiscountPriceHandle(PromotionDetail promotion)
        {
            try
            {
                // specbak is this item's exclusion entry under the voucher (vip_flag "0"); when
                // one is found, the discount below is skipped entirely.
                var specbak = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.Where(b => b.item_subno == ThisItem.item_subno)?.FirstOrDefault();

                // These are all item numbers excluded by this voucher; they are kept out of the
                // quantity count.
                List<string> prom = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.ToList()?.Select(b => b.item_subno)?.ToList();

                var buyQty = 0m;//Buy_qty
                // The threshold counts the whole previous cart in ThisItem's category, not just
                // this item, minus excluded items. Example: buy_qty 2, with one unit of item A and
                // two of item B in the category, gives buyQty 3, so the discount applies.
                var comlist = ShoppingCartItemOld?.Where(a => a.item_clsno == ThisItem?.item_clsno && !prom.Contains(a.item_subno))?.ToList();
                if (comlist != null && comlist.Count > 0)//行小计
                {
                    buyQty = comlist.Sum(b => b.sale_qty);
                }
                // Both the quantity threshold and the item's own non-exclusion must hold; with no
                // qualifying lines buyQty stays 0, so any buy_qty above 0 blocks the discount.
                if (promotion.buy_qty <= buyQty && specbak == null)
                {
                    //计算打完折的后的价格
                    if (ThisItem.sale_price > ThisItem.source_price * promotion.discount)
                    {
                        // The price is lowered only when the current price is above source_price
                        // times discount, so a cheaper price set by an earlier rule is kept;
                        // DiscountHandle computes the new price from discount_type.
                        ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                        ThisItem.spec_flag = promotion.price_type;
                        ThisItem.spec_flowid = promotion.flow_id;
                    }
                    if (comlist != null && comlist.Count > 0)
                    {
                        foreach (var item in comlist)
                        {
                            // Only previous-cart lines with ThisItem's item number are repriced;
                            // other category lines count toward the threshold but keep their
                            // prices.
                            if (ThisItem.item_subno == item.item_subno)
                            {
                                if (item.sale_price > item.source_price * promotion.discount)
                                {
                                    item.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, item.source_price);
                                    item.spec_flag = promotion.price_type;
                                    item.spec_flowid = promotion.flow_id;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the method name prefixed to the message so the caller can tell
                // which rule failed.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
        /// <summary>
        /// 品牌
        /// 金银珠宝没有买件数限制
        /// 金额计算执行顺序，16466-》16462-》16338-》16036-》16035
        /// 1:只要有16462价格的商品进来，16036就不起效，已有16036，16462就起效
        /// 2：会员价促销分摊会促销的明细的数量，非会员的限制
        /// 
        /// 16462采买超出之后变回11备注
        /// </summary>
        /// <param name="promotion"></param>
        private void BrandDiscountPriceHandle(PromotionDetail promotion)
        {
            try
            {
                // This is the same exclusion check as the category rule, keyed on the voucher and
                // vip_flag "0".
                var specbak = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.Where(b => b.item_subno == ThisItem.item_subno)?.FirstOrDefault();

                List<string> prom = SpecDetailBakList.Where(a => a.sheet_no == promotion.voucher_no && a.vip_flag == "0")?.ToList()?.Select(b => b.item_subno)?.ToList();
                var buyQty = 0m;//Buy_qty
                // The threshold counts all previous-cart lines that share ThisItem's brand,
                // excluding voucher-excluded items.
                var comlist = ShoppingCartItemOld?.Where(a => a.item_brand == ThisItem?.item_brand && !prom.Contains(a.item_subno))?.ToList();

                if (comlist != null && comlist.Count > 0)//行小计
                {
                    buyQty = comlist.Sum(b => b.sale_qty);//按购物车所有商品判断
                }
                if (promotion.buy_qty <= buyQty && specbak == null)
                {
                    //计算打完折的后的价格
                    if (ThisItem.spec_flag == "BC")
                    {
                        // A line still flagged "BC" is always repriced, even when its current
                        // price is already below the discounted one; other lines get the same
                        // lower-price guard as the category rule.
                        ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                        ThisItem.spec_flag = promotion.price_type;
                        ThisItem.spec_flowid = promotion.flow_id;
                    }
                    else
                    {
                        if (ThisItem.sale_price > ThisItem.source_price * promotion.discount)
                        {
                            ThisItem.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, ThisItem.source_price);
                            ThisItem.spec_flag = promotion.price_type;
                            ThisItem.spec_flowid = promotion.flow_id;
                        }
                    }
                    if (comlist != null && comlist.Count > 0)
                    {
                        foreach (var item in comlist)
                        {
                            if (ThisItem.item_subno == item.item_subno)
                            {
                                // Matching previous-cart lines get the same "BC" override.
                                if (item.spec_flag == "BC")
                                {
                                    item.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, item.source_price);
                                    item.spec_flag = promotion.price_type;
                                    item.spec_flowid = promotion.flow_id;
                                }
                                else
                                {
                                    if (item.sale_price > item.source_price * promotion.discount)
                                    {
                                        item.sale_price = DiscountHandle(promotion.discount_type, promotion.discount, item.source_price);
                                        item.spec_flag = promotion.price_type;
                                        item.spec_flowid = promotion.flow_id;
                                    }
                                }
                            }
                        }
                    }
                }
                // Logs the brand lines and ReduceCash; this also runs when the threshold was not
                // met.
                SysLogHelper.Info(_sysLogChannel, "促销取价 结束 返回：", "comlist：" + (JsonHelper.ToJsonStr(comlist) + " ,,,ReduceCashInfo:" + JsonHelper.ToJsonStr(ReduceCash)));
            }
            catch (Exception ex)
            {
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
        #endregion

        #region 会员特价  不包含金额 --只处理16466

        /// <summary>
        /// 会员特价  不包含金额 --只处理16466
        /// </summary>
        /// <param name="BranchNo"></param>
        private void VipSpecialPrice(string BranchNo)
        {
            try
            {
                //会员特价  不包含金额 --只处理16466
                if (VipInfo != null)
                {
                    // Non-members (VipInfo null) get nothing here. The branch record turns
                    // BranchNo into the branch_id that promotion rows carry.
                    var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();

                    // Candidates are "AC" promotions for this exact item and branch whose
                    // Instart/Inend window passes Timeslot; WorkingDay then narrows them further.
                    var promotionlist = PromotionList?.Where(a => a.price_type == "AC" ? (a.item_subno == ThisItem?.item_subno && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)) : false)?.ToList();
                    promotionlist = WorkingDay(promotionlist);
                    if (promotionlist != null && promotionlist.Count > 0)
                    {
                        List<string> prom = promotionlist.Select(b => b.voucher_no).ToList(); 
                        // A promotion survives only if SpecDetailBakList lists its voucher with
                        // item_id equal to the member's card_type, which ties the special price to
                        // the card type.
                        List<string> spec = SpecDetailBakList.Where(a => prom.Contains(a.sheet_no))?.Where(b => b.item_id == VipInfo.card_type)?.Select(c => c.sheet_no)?.ToList();

                        if (spec != null && spec.Count > 0)
                        {
                            promotionlist = promotionlist.Where(b => spec.Contains(b.voucher_no)).ToList();
                            // Among the remaining promotions, the one with the highest sn wins.
                            PromotionDetail pro = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn)).FirstOrDefault();
                            if (pro != null)
                            {
                                decimal sum = 0;//积分，满足商品数量
                                // These are units of this item already in the cart at AC price or
                                // with no special flag; they count against the per-purchase and
                                // total limits.
                                var count = ShoppingCartItem?.Where(a => a.item_subno == ThisItem?.item_subno && (a.spec_flag == "AC" || string.IsNullOrWhiteSpace(a.spec_flag)))?.Sum(b => b.sale_qty) ?? 0;
                                if (pro.Deduct_jf > 0)//扣积分，满足此商品数量
                                {
                                    decimal integral = ThisItem.vip_integral;//当前
                                    var integral1 = ShoppingCartItem?.Where(a => a.spec_flag == "AC" || a.spec_flag == "BB")?.Sum(b => b.deduct_jf);
                                    integral = (integral + integral1) ?? 0;
                                    // Available points are the member total minus the points on
                                    // this line and on every AC or BB cart line. Example: total
                                    // 1000 with 200 already deducted and Deduct_jf 300 leaves 800,
                                    // so sum = floor(800/300) = 2 units payable by points. Below
                                    // 300 the method returns without a price.
                                    var vipintegral = VipInfo.vip_integral - integral;//会员总积分-扣减积分
                                    if (pro.Deduct_jf > vipintegral)
                                    {
                                        return;
                                    }
                                    sum = Math.Floor(vipintegral / pro.Deduct_jf);
                                }

                                //最大限购次数
                                var list = GetVipFlowList(VipInfo, pro.outstart_date.ToString("yyyy-MM-dd HH:mm:ss"), pro.outend_date.ToString("yyyy-MM-dd HH:mm:ss"), ThisItem?.item_subno, pro.flow_id, ThisItem?.res_item_subno);

                                // Today's window runs from midnight to 23:59:59. ls is the history
                                // inside it, and its count is checked against buy_qty as a daily
                                // count.
                                var enddate = Convert.ToDateTime(DateTime.Now.Date.ToString("yyyy-MM-dd") + " 23:59:59");

                                List<VipFlow> ls = list.Where(a => a.oper_date >= DateTime.Now.Date && a.oper_date <= enddate)?.ToList();
                                // All four limits must have room: per-purchase quantity, total
                                // quantity including sold_qty, daily times and overall times.
                                if (pro.Onebuy_qty - count > 0 && pro.Total_buyqty - (count + pro.sold_qty) > 0 && pro.buy_qty > ls.Count && pro.Dm_times > list.Count)
                                {
                                    decimal needsum = 0;//一次限购数量,总限购数量，一次限购数量-已满足的数量，总限购数量-当前满足的数量
                                    var sum1 = pro.Onebuy_qty - count;
                                    var sum2 = pro.Total_buyqty - (count + pro.sold_qty);

                                    // needsum is the smaller remaining allowance. Example:
                                    // Onebuy_qty 5 and count 2 give 3; Total_buyqty 10, sold_qty 6
                                    // and count 2 give 2; so needsum is 2. It is then cut to sum
                                    // when points are required and sum is smaller.
                                    if (sum1 <= sum2)//一次限购数量 <= 总限购数量
                                    {
                                        needsum = sum1;
                                    }
                                    else
                                    {
                                        needsum = sum2;
                                    }
                                    if (pro.Deduct_jf > 0 && sum <= needsum)
                                    {
                                        needsum = sum;//如需要减积分，则判断子会员积分是否充足
                                    }

                                    List<Item> listitem = new List<Item>();//参与促销的商品
                                    // The rule applies only when the member price is below the
                                    // current price.
                                    if (ThisItem.sale_price > pro.new_saleprice)
                                    {
                                        decimal num = 0;//商品数量
                                        // The JSON round trip makes two separate copies of
                                        // ThisItem, so the split lines share no state with it.
                                        Item item = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));//原始数据
                                        Item item3 = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));//促销商品
                                        // When the line has more units than allowed, ThisItem
                                        // stays unchanged and two lines go to SplitItem: item3
                                        // with needsum units at new_saleprice, and item with the
                                        // rest at the old price. Example: 5 units with needsum 2
                                        // give 2 promotional and 3 regular.
                                        if (item.sale_qty > needsum)
                                        {
                                            num = needsum;
                                            item.sale_qty = item.sale_qty - needsum;
                                            item3.sale_price = pro.new_saleprice;
                                            item3.sale_qty = num;
                                            item3.spec_flag = pro.price_type;
                                            item3.spec_flowid = pro.flow_id;
                                            item3.vip_integral = pro.Deduct_jf;
                                            item3.vip_spec_integral = pro.Spec_jf;

                                            listitem.Add(item3);
                                            listitem.Add(item);
                                            // 购物车商品加价
                                            //商品拆分
                                            if (SplitItem != null && SplitItem.Count > 0)
                                            {
                                                // When earlier split lines exist, BuySplitItem
                                                // merges the new pair instead of appending it.
                                                BuySplitItem(listitem);
                                            }
                                            else
                                            {
                                                SplitItem.AddRange(listitem);
                                            }
                                        }
                                        else
                                        {
                                            // The whole line fits within the allowance, so
                                            // ThisItem itself takes the member price, flags and
                                            // point values.
                                            ThisItem.sale_price = pro.new_saleprice;
                                            ThisItem.spec_flag = pro.price_type;
                                            ThisItem.spec_flowid = pro.flow_id;
                                            ThisItem.vip_integral = pro.Deduct_jf;
                                            ThisItem.vip_spec_integral = pro.Spec_jf;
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
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        #endregion



        //商品购物车价格按加价处理
        /// <summary>
        /// 商品购物车价格按加价处理
        /// </summary>
        /// <param name="splititem">历史需加价的商品</param>
       private void BuySplitItem(List<Item> splititem)
        {
            // items collects the lines the merge produces; they are appended to SplitItem at the
            // end.
            List<Item> items = new List<Item>();
            decimal num=0;
            // Existing split lines are visited from the highest sale_price down; each offers num1
            // units for cheaper incoming lines to take over.
            foreach (var item in SplitItem.OrderByDescending(a=>a.sale_price).ToList())
            {
                decimal num1 = item.sale_qty;//促销商品数量
                decimal new_price = item.sale_price;//促销新价格
                foreach (var item2 in splititem)
                {

                    // Snapshot of the incoming line before its quantity changes; it becomes the
                    // output line for the units taken over.
                    Item itme1 = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(item2));
                    if (new_price <= item2.sale_price)
                    {
                        // An incoming line priced at or above the existing line is marked deleted
                        // and never reaches SplitItem.
                        item2.delete = 1;
                    }
                    else
                    {
                        // A cheaper incoming line takes the smaller of its quantity and num1.
                        // Example: existing 80 x 3 and incoming 60 x 2; since 2 < 3, num1 becomes
                        // 1, the existing line drops to 80 x 1, the incoming line is deleted and a
                        // 60 x 2 line is output.
                        if (item2.sale_qty > num1)
                        {
                            num = num1;
                            item2.sale_qty = item2.sale_qty - num1;
                            item.delete = 1;
                            num1 = 0;
                        }
                        else if (item2.sale_qty == num1)
                        {
                            // Equal quantities use up both lines completely.
                            num = num1;
                            item2.delete = 1;
                            item.delete = 1;
                            num1 = 0;
                        }
                        else if (item2.sale_qty < num1)
                        {
                            num1 = num1 - item2.sale_qty;
                            item.sale_qty = item.sale_qty - item2.sale_qty;
                            num = item2.sale_qty;
                            item2.delete = 1;
                        }
                        // The output line carries the incoming price, flags and points, with the
                        // quantity taken over (num).
                        itme1.sale_price = item2.sale_price;
                        itme1.sale_qty = num;
                        itme1.spec_flag = item2.spec_flag;
                        itme1.spec_flowid = item2.spec_flowid;
                        itme1.vip_integral = item2.vip_integral;
                        items.Add(itme1);
                        // Stops once all of the existing line's units are reassigned.
                        if (num1 == 0)
                        {
                            break;
                        }
                    }
                }
                // Deleted incoming lines are removed so later existing lines skip them; partly
                // consumed incoming lines carry their reduced quantity forward.
                splititem.RemoveAll(a => a.delete == 1);
            }
            // Existing lines that were fully taken over are removed; partly taken ones keep their
            // reduced quantity.
            SplitItem.RemoveAll(a => a.delete == 1);
            splititem.RemoveAll(a => a.delete == 1);
            // Incoming lines that were never consumed or deleted are added as they stand.
            items.AddRange(splititem.Where(a => a.delete != 1).ToList());

            SplitItem.AddRange(items);
        }
    }
}
