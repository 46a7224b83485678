/*
 * Reprices the shopping cart in a second promotion pass: member pricing first, then the
 * combination, buy-gift and mix-and-match promotions, in that fixed order. All of these work
 * through the shared ShoppingCartItem and EquallyShoppingCartItem fields. FirstPromotionHandle
 * reprices each cart line for a member, splitting lines through VipHandle, and leaves
 * EquallyShoppingCartItem aliasing the cart. CombinationPromotion keeps the type D promotions
 * active now for the branch and expands each promotion's groups into every one-detail-per-group
 * combination with CombinationHandle. It then lists how many times each combination fits into the
 * unflagged cart quantities and hands those rows to serialNumber and CombinationTobase. Smaller
 * helpers apply a tiered full-amount discount, rounded by discount type, and keep only promotions
 * valid on today's weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// Applies at most one tier of a full-amount discount to the lines that carry no spec_flag,
        /// changing the passed items in place and returning the same list.
        /// </summary>
        private List<Item> SingleBDiscountHandle(List<PromotionDetail> prom, List<Item> Itemlist)
        {
            // Each subtotal is rounded to 2 decimals before summing, so the threshold test uses
            // cent amounts.
            decimal saleMoneySum = Itemlist.Sum(b => Math.Round(b.subtotal, 2));
            // Tiers are tried from the highest Full_amt down, so the first tier the sum reaches is
            // the best one. For example, a sum of 100 against tiers 200, 100 and 50 picks the 100
            // tier.
            foreach (PromotionDetail query in prom.OrderByDescending(a => a.Full_amt).ToList())
            {
                if (saleMoneySum >= query.Full_amt)
                {
                    // From here on saleMoneySum holds the tier's discount rate, not the cart
                    // total.
                    saleMoneySum = query.discount;
                    foreach (var item in Itemlist)
                    {


                        // Lines already carrying a spec_flag belong to another promotion and keep
                        // their price.
                        if (string.IsNullOrWhiteSpace(item.spec_flag))
                        {
                            item.sale_price = DiscountHandle(query.discount_type, saleMoneySum, item.sale_price);
                            // The subtotal is recomputed from the discounted price and rounded to
                            // 2 decimals through string formatting.
                            item.subtotal = Convert.ToDecimal((item.sale_qty * item.sale_price).ToString("f2"));
                            // Setting spec_flag marks the line as promoted, so later passes that
                            // look only at empty spec_flag, such as CombinationPromotion, skip it.
                            item.spec_flag = query.price_type;
                            item.spec_flowid = query.flow_id;
                            if (item.res)
                            {
                                item.res_amt = item.subtotal;
                            }
                        }
                    }
                    // The break stops lower tiers from discounting the same lines a second time.
                    break;
                }
            }

            return Itemlist;
        }

        /// <summary>
        /// Multiplies the price by the rate and rounds by type: A to 2 decimals, B to 1, C to whole
        /// units. For example, 12 × 0.85 = 10.20 gives 10.20, 10.2 and 10. Any other type returns
        /// the price unchanged.
        /// </summary>
        private decimal DiscountHandle(string discount_type, decimal discount, decimal saleprice)
        {
            decimal discountPrice = saleprice;
            switch (discount_type)
            {
                case "A":
                    discountPrice = Convert.ToDecimal((saleprice * discount).ToString("f2"));
                    break;
                case "B":
                    discountPrice = Convert.ToDecimal((saleprice * discount).ToString("f1"));
                    break;
                case "C":
                    discountPrice = Convert.ToDecimal((saleprice * discount).ToString("f0"));
                    break;
            }

            return discountPrice;
        }

        /// <summary>
        /// 根据传入促销 筛选出与今天有效的促销并返回 
        /// </summary>
        /// <param name="promotion"></param>
        /// <returns></returns>
        private List<PromotionDetail> WorkingDay(List<PromotionDetail> promotion)
        {
            // A null or empty input yields an empty list, never null.
            List<PromotionDetail> QueryList = new List<PromotionDetail>();
            if (promotion != null && promotion.Count > 0)
            {
                foreach (PromotionDetail item in promotion)
                {
                    bool EffectiveDay = false;
                    // A promotion with week_flag off is valid on every weekday.
                    if (!item.week_flag)
                    {
                        EffectiveDay = true;
                    }
                    // DayOfWeek counts Sunday as 0, so case 0 reads week_flag7 while 1–6 map to
                    // week_flag1–week_flag6. The day comes from local time.
                    int day = Convert.ToInt32(DateTime.Now.DayOfWeek);
                    if (!EffectiveDay)
                    {
                        switch (day)
                        {
                            case 0:
                                EffectiveDay = item.week_flag7 ? item.week_flag7 : false;
                                break;
                            case 1:
                                EffectiveDay = item.week_flag1 ? item.week_flag1 : false;
                                break;
                            case 2:
                                EffectiveDay = item.week_flag2 ? item.week_flag2 : false;
                                break;
                            case 3:
                                EffectiveDay = item.week_flag3 ? item.week_flag3 : false;
                                break;
                            case 4:
                                EffectiveDay = item.week_flag4 ? item.week_flag4 : false;
                                break;
                            case 5:
                                EffectiveDay = item.week_flag5 ? item.week_flag5 : false;
                                break;
                            case 6:
                                EffectiveDay = item.week_flag6 ? item.week_flag6 : false;
                                break;
                        }
                    }

                    if (EffectiveDay)
                    {

                        QueryList.Add(item);
                    }
                }
            }
            return QueryList;
        }

        /// <summary>
        /// Member pricing runs first, so the three promotion passes below see member-adjusted
        /// prices and the spec_flag values left on the cart.
        /// </summary>
        private void SecondPromotion(string BranchNo, string VipNo)
        {
            #region M为会员
            //M为会员
            FirstPromotionHandle(BranchNo, VipNo);
            #endregion






            #region 二次组合折扣促销

            //1 组合
            CombinationPromotion(BranchNo);
            //2 买赠
            BlendAtmPromotion(BranchNo);
            //3 混搭
            BlendDiscountPromotion(BranchNo);
            #endregion
        }

        private void FirstPromotionHandle(string BranchNo, string VipNo)
        {
            #region 逻辑一 原价是否需要会员
            // Nothing is repriced without VipInfo, but EquallyShoppingCartItem is still pointed at
            // the cart at the end.
            if (VipInfo != null)
            {
                // The member type with yh_flag "1" and sale_way "0" gets a percentage discount.
                // IsVipDis records this for the min-price check further down.
                if (VipInfo.yh_flag == "1" && VipInfo.sale_way == "0")
                {
                    IsVipDis = true;
                    // When the pos_vip_againdct setting is "YES", lines already priced by a
                    // promotion, except those flagged AC or BB, get the member discount on top of
                    // that price.
                    SystemSetting systemSetting = GetSystem()?.Where(a => a.sys_var_id == "pos_vip_againdct")?.FirstOrDefault();
                    if (systemSetting != null && systemSetting.sys_var_value == "YES")
                    {
                        foreach (var b in ShoppingCartItem)
                        {
                            if (!string.IsNullOrWhiteSpace(b.spec_flag) && b.spec_flag != "AC" && b.spec_flag != "BB")
                            {
                                b.sale_price = b.sale_price * VipInfo.vip_discount;

                            }
                        }
                    }
                }
                #endregion
                #region 逻辑二 会员身份
                // The per-line member pricing needs both VipInfo and a non-blank member number.
                if (VipInfo != null && !string.IsNullOrWhiteSpace(VipNo))
                {
                    // The JSON round trip builds independent copies, because the cart list is
                    // replaced next and VipHandle may split each line.
                    List<Item> item_List = JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(ShoppingCartItem));

                    ShoppingCartItem = new List<Item>();
                    foreach (var item in item_List)
                    {
                        // VipHandle can return one line or several split lines, so AddRange
                        // rebuilds the cart.
                        ShoppingCartItem.AddRange(VipHandle(BranchNo, VipNo, item));
                    }
                    // vip_dctpre defaults to "0" when the setting is absent. "0" turns on the
                    // min_saleprice floor below.
                    string vip_dctpre = "0";
                    SystemSetting b = GetSystem()?.Where(a => a.sys_var_id == "vip_dctpre")?.FirstOrDefault();
                    if (b != null)
                    {
                        vip_dctpre = b.sys_var_value;

                    }

                    #region 是否优先会员 
                    foreach (var cartItem in ShoppingCartItem)
                    {
                        // For percentage members, VipPrice is recomputed from source_price, not
                        // from the current sale_price.
                        if (VipInfo != null && VipInfo.yh_flag == "1" && VipInfo.sale_way == "0")
                        {
                            IsVipDis = true;
                            cartItem.VipPrice = cartItem.source_price * VipInfo.vip_discount;
                        }
                        // The member price applies only when it is positive and below the current
                        // price, so member pricing never raises a price.
                        if (cartItem.VipPrice > 0 && cartItem.VipPrice < cartItem.sale_price)
                        {

                            decimal price = cartItem.VipPrice;
                            // Under the floor, the price becomes the lower of min_saleprice and
                            // sale_price. For example, source 100 × 0.8 = 80 with sale 95 and
                            // floor 85 gives 85. A floor of 98 would give 95.
                            if (cartItem.VipPrice < cartItem.min_saleprice && IsVipDis && vip_dctpre == "0")
                            {
                                if (cartItem.min_saleprice > cartItem.sale_price)
                                {
                                    price = cartItem.sale_price;
                                }
                                else
                                {
                                    price = cartItem.min_saleprice;
                                }

                            }
                            cartItem.sale_price = price;
                        }
                    }
                    #endregion
                }
                #endregion
            }
            // Both fields now refer to the same list. CombinationPromotion later replaces
            // EquallyShoppingCartItem with a copy.
            EquallyShoppingCartItem = ShoppingCartItem;

        }

        /// <summary>
        /// Runs the member special-price and member-discount steps for one line. The line is passed
        /// in and read back through the ThisItem and SplitItem fields, so these fields are reset
        /// first.
        /// </summary>
        private List<Item> VipHandle(string BranchNo, string VipNo, Item Infoitem)
        {
            SplitItem = new List<Item>();
            ThisItem = new Item();
            // ThisItem refers to the caller's item itself, so any change made through it changes
            // that item.
            ThisItem = Infoitem;

            VipSpecialPrice(BranchNo);
            VipDiscountPrice(BranchNo);
            // A deep copy of the line after both steps is returned when no split happened.
            Item Curitem = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));
            List<Item> returnlist = new List<Item>();
            if (SplitItem != null && SplitItem.Count > 0)
            {
                foreach (Item item in SplitItem)
                {
                    //会员价和原价如果不同 比价取最低价销售
                    if (item.sale_price > ThisItem.sale_price)
                    {
                        // A split part priced above the whole line takes the line's price and its
                        // promotion flags, so each part sells at the lower price.
                        item.sale_price = ThisItem.sale_price;
                        item.spec_flag = ThisItem.spec_flag;
                        item.spec_flowid = ThisItem.spec_flowid;
                    }
                }
                returnlist.AddRange(SplitItem);
            }
            else
            {
                returnlist.Add(Curitem);
            }
            return returnlist;
        }

        #region 组合促销

        /// <summary>
        /// Finds the best way to apply type D combination promotions to the unflagged cart lines.
        /// </summary>
        private void CombinationPromotion(string BranchNo)
        {
            try
            {
                //获取筛选

                List<Item> item_List = JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(ShoppingCartItem));
                // EquallyShoppingCartItem becomes a separate copy of the cart, so counting here
                // does not touch ShoppingCartItem.
                EquallyShoppingCartItem = new List<Item>();
                EquallyShoppingCartItem.AddRange(item_List);

                // branch may be null. The null-conditional comparisons then fail, leaving only
                // promotions with shop_range "0".
                ThisBranchInfo branch = ThisBranchInfo?.Where(b => b.branch_no == BranchNo)?.FirstOrDefault();
                // The dates are compared as calendar days and the times as today's time of day.
                // shop_range "0" means every shop and "2" means the branch is listed in TBranch.
                // Under "1", channel "1" needs Pos, channel "4" needs Meal, and channel "3" needs
                // Takeout plus Shoptype "1".
                List<PromotionDetail> PromotionList1 = PromotionList.Where(a => a.type_id == "D" && a.company_id == "01" && a.status_flag == "V"
    && Convert.ToDateTime(DateTime.Now.ToShortDateString()) >= Convert.ToDateTime(a.begin_date)
    && Convert.ToDateTime(DateTime.Now.ToShortDateString()) <= Convert.ToDateTime(a.end_date)
        && Convert.ToDateTime(DateTime.Now.ToString("HH:mm:ss")) >= Convert.ToDateTime(a.begin_time)
    && Convert.ToDateTime(DateTime.Now.ToString("HH:mm:ss")) <= Convert.ToDateTime(a.end_time)
&& (a.shop_range == "0" || (a.shop_range == "1" && (a.sales_channel == "1" ? branch?.Pos == "1" : (branch?.Meal == "1" && a.sales_channel == "4") || (branch?.Takeout == "1" && a.sales_channel == "3") && branch?.Shoptype == "1")) || (a.shop_range == "2" && branch != null && a.TBranch.Contains(branch.branch_no))))
    .ToList();



                // If no promotion is active, the cart is left as it is.
                if (PromotionList1 == null || PromotionList1.Count() == 0) return;
                // This keeps one detail per promotion number, used only to iterate over the
                // promotions.
                List<PromotionDetail> sheetObj = PromotionList1.GroupBy(a => a.PromotionNo).Select(g => g.First()).ToList();
                // Cart quantities are summed per item and sub-number. yuqty is the working
                // remainder and starts equal to sale_qty.
                List<Item> cartItemList = EquallyShoppingCartItem.Where(a => string.IsNullOrWhiteSpace(a.spec_flag))
                    .GroupBy(a => new { a.item_no, a.item_subno })
                    .Select(g => new Item { item_no = g.Key.item_no, item_subno = g.Key.item_subno, sale_qty = g.Sum(c => c.sale_qty), yuqty = g.Sum(c => c.sale_qty) })
                    .ToList();
                List<List<decimal>> AllG0Num;
                List<PromotionDetail> Promotion = new List<PromotionDetail>();
                foreach (var sheetItem in sheetObj)
                {
                    List<List<PromotionDetail>> PromGnAll = new List<List<PromotionDetail>>();
                    List<PromotionDetail> sheetDetails = PromotionList1.Where(a => a.PromotionNo == sheetItem.PromotionNo).ToList();
                    // Each promotion's details are split by group_no. CombinationHandle then picks
                    // one detail from each group.
                    foreach (var gnitem in sheetDetails.GroupBy(a => new { a.PromotionNo, a.group_no }).Select(g => g.First()).ToList())
                    {
                        List<PromotionDetail> gnList = sheetDetails.Where(a => a.PromotionNo == gnitem.PromotionNo && a.group_no == gnitem.group_no).ToList();
                        if (gnList != null && gnList.Count > 0)
                        {
                            PromGnAll.Add(gnList);
                        }
                    }
                    if (PromGnAll != null && PromGnAll.Count > 0)
                    {
                        Promotion.AddRange(CombinationHandle(PromGnAll));
                    }
                }
                // PromotionList1 now holds the expanded combinations. Each (PromotionNo, PromId)
                // pair is one candidate, represented by its first detail.
                PromotionList1 = Promotion;
                sheetObj = PromotionList1.GroupBy(a => new { a.PromotionNo, a.PromId }).Select(g => g.First()).ToList();

                // The index is advanced by hand, so removing an entry does not skip the next one.
                for (var sheet = 0; sheet < sheetObj.Count();)
                {
                    foreach (var singlesheet in PromotionList1.Where(a => a.PromotionNo == sheetObj[sheet].PromotionNo && a.PromId == sheetObj[sheet].PromId).ToList())
                    {
                        List<Item> cartItems = EquallyShoppingCartItem.Where(a => string.IsNullOrWhiteSpace(a.spec_flag))
                            .GroupBy(a => new { a.item_no, a.item_subno })
                            .Select(g => new Item { item_no = g.Key.item_no, item_subno = g.Key.item_subno, sale_qty = g.Sum(c => c.sale_qty), yuqty = g.Sum(c => c.sale_qty) })
                            .ToList();
                        string item_subno = singlesheet.item_subno;
                        decimal buy_qty = singlesheet.buy_qty;
                        // Lines are matched on item_subno alone, and only the first match's
                        // quantity is used.
                        var meetlist = cartItems.Where(a => a.item_subno == item_subno);
                        if (meetlist == null || meetlist.Count() == 0)
                        {
                            sheetObj[sheet].num = 0;
                        }
                        else
                        {
                            // This is how many times the cart covers this line. num only ever goes
                            // down from the value it starts with, ending at the minimum across the
                            // candidate's lines.
                            decimal count = Math.Floor(meetlist.First().sale_qty / buy_qty);
                            if (sheetObj[sheet].num > count)
                            {
                                sheetObj[sheet].num = count;
                            }
                        }

                    }
                    // A candidate that cannot be applied even once is dropped. The sheet-- cancels
                    // the sheet++ below.
                    if (sheetObj[sheet].num == 0)
                    {
                        sheetObj.RemoveAt(sheet);
                        sheet--;
                    }
                    sheet++;
                }

                if (sheetObj.Count() == 0) return;
                // Each pass adds one row to AllG0Num with an application count per candidate, in
                // sheetObj order. minplace is -1 on the first pass, so every candidate is filled
                // greedily.
                AllG0Num = new List<List<decimal>>();
                int minplace = -1;
                bool no = true;
                while (no)
                {
                    List<decimal> OldbuyNum = new List<decimal>();
                    for (var sheet = 0; sheet < sheetObj.Count(); sheet++)
                    {
                        var allitem = sheetObj[sheet];

                        var allset = PromotionList1.Where(a => a.PromotionNo == sheetObj[sheet].PromotionNo && a.PromId == sheetObj[sheet].PromId).ToList();


                        // Candidates before minplace keep the previous row's count, and the one at
                        // minplace drops by one. Later candidates are refilled from the stock left
                        // over, like an odometer counting down.
                        if (sheet < minplace)
                        {
                            allitem.num = AllG0Num.Last()[sheet];
                        }
                        else if (sheet == minplace)
                        {
                            allitem.num = AllG0Num.Last()[sheet] - 1;
                        }
                        else
                        {
                            foreach (var singlesheet in allset)
                            {
                                string item_subno = singlesheet.item_subno;
                                decimal buy_qty = singlesheet.buy_qty;
                                var meetlist = cartItemList.Where(a => a.item_subno == item_subno).ToList();
                                if (meetlist == null || meetlist.Count() == 0)
                                {
                                    allitem.num = 0;
                                }
                                else
                                {
                                    decimal count = Math.Floor(meetlist.First().yuqty / buy_qty);
                                    // A zero count left from an earlier pass is replaced by the
                                    // current limit instead of being kept as the minimum.
                                    if (allitem.num > count || allitem.num == 0)
                                    {
                                        allitem.num = count;
                                    }
                                }
                                if (allitem.num == 0)
                                {
                                    break;
                                }
                            }

                        }



                        // Stock is deducted for every candidate, including copied counts, so later
                        // candidates see only what remains. For example, two candidates each
                        // needing 1 of item X with stock 2 give rows [2,0], [1,1], [1,0], [0,2],
                        // [0,1] and [0,0].
                        OldbuyNum.Add(allitem.num);
                        foreach (var singlesheet in allset)
                        {
                            string item_subno = singlesheet.item_subno;
                            var qty = singlesheet.buy_qty;
                            var meetlist = cartItemList.Where(a => a.item_subno == item_subno).ToList();
                            meetlist.First().yuqty = meetlist.First().yuqty - qty * allitem.num;
                        }

                    }
                    AllG0Num.Add(OldbuyNum);
                    if (AllG0Num.Last().Count() == 0)
                    {
                        no = false;
                    }

                    // The last positive entry becomes the next decrement position. An all-zero row
                    // ends the loop, and that row stays in AllG0Num.
                    for (int i = AllG0Num.Last().Count - 1; i >= 0; i--)
                    {
                        no = false;
                        if (AllG0Num.Last()[i] > 0)
                        {
                            no = true;
                            minplace = i;
                            break;
                        }
                    }
                    //回退库存
                    foreach (var item in cartItemList)
                    {
                        // Stock is restored after every pass, because each row is computed from
                        // the full quantities.
                        item.yuqty = item.sale_qty;
                    }

                }

                //通过回退值和 库存值 得出规格化的促销商品
                int bestplace = serialNumber(PromotionList1, sheetObj, AllG0Num);

                // serialNumber returns the chosen row index. -1 skips applying any combination.
                if (bestplace != -1)
                {
                    CombinationTobase(AllG0Num[bestplace], sheetObj, PromotionList1);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, prefixed with the method
                // name.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name +
                  ex.Message);
            }
        }

        /// <summary>
        /// Builds the Cartesian product of the groups, one detail per group for each combination.
        /// Every chosen detail is a deep copy tagged with a 1-based PromId shared by its
        /// combination. For group sizes 2 and 3, allmax is 6: group 0 indices run 0,0,0,1,1,1 and
        /// group 1 indices run 0,1,2,0,1,2.
        /// </summary>
        private List<PromotionDetail> CombinationHandle(List<List<PromotionDetail>> PromGnAll)
        {


            //子方案 合并
            List<List<PromotionDetail>> sheetlistAll = new List<List<PromotionDetail>>();
            int allmax = 1;
            int allcount = 0;
            foreach (var ac in PromGnAll)
            {
                sheetlistAll.Add(ac);
                allmax = allmax * ac.Count();
                allcount++;
            }
            List<PromotionDetail> returnlist = new List<PromotionDetail>();
            int count = 0;
            for (int i = 0; i < allmax; i++)
            {
                count++;
                for (int j = 0; j < allcount; j++)
                {
                    var singleprom = sheetlistAll[j];
                    PromotionDetail singleprom1 = new PromotionDetail();
                    // CombinationH(j) is the product of the sizes of groups 0 to j. Multiplying by
                    // i, dividing by allmax and taking the remainder turns i into that group's
                    // digit in a mixed-radix count.
                    var place = i * CombinationH(PromGnAll, j) / allmax % singleprom.Count();
                    // The copy is needed because the same detail appears in several combinations,
                    // each with its own PromId and num.
                    singleprom1 = JsonHelper.ToJsonT<PromotionDetail>(JsonHelper.ToJsonStr(singleprom[place]));
                    singleprom1.PromId = count;
                    returnlist.Add(singleprom1);
                }
            }
            return returnlist;

        }

        /// <summary>
        /// Multiplies the group sizes from index 0 up to and including m. For sizes 2 and 3, m = 0
        /// gives 2 and m = 1 gives 6.
        /// </summary>
        private int CombinationH(List<List<PromotionDetail>> PromGnAll, int m)
        {
            int res = 1;
            for (int i = 0; i < PromGnAll.Count; i++)
            {
                if (i > m)
                {
                    break;
                }
                res *= PromGnAll[i].Count;
            }
            return res;
        }

        #endregion
    }
}
