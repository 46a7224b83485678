/*
 * Prepares the cart lines for promotion pricing and applies a quantity-threshold cash reduction.
 * CombinationPromotionItem merges lines that share an Id, passing Ids with several lines to
 * CombinationPromotionItem2. It then merges the non-promotion lines again, rounds prices and
 * totals, settles promotion subtotals and points fields, and returns the lines with the highest Id
 * first. ThreePromotion runs five reduce-cash passes in a fixed order over one item list. The
 * first pass, AppointItemQtyReduceCash, reads ThisBranchInfo, PromotionList and SpecDetailBakList
 * and writes its combined result to the ReduceCash field, while VipInfo and IsVipDis are class
 * state that steer member discounts.
 */
using Selrolio.Lib;
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 新促销活动处理(洗浴)
    /// </summary>
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// 单品组合
        /// </summary>
        /// <param name="itmlist"></param>
        /// <returns></returns>
        private List<Item> CombinationPromotionItem(List<Selrolio.Model.Erp.Item> itmlist)
        {
            // Returns an empty list when the input is null or empty. Promotion lines that pass
            // through unmerged are the caller's own objects and are changed in place.
            List<Item> newitemlist = new List<Item>();
            List<Item> itemlist = new List<Item>();
            if (itmlist != null && itmlist.Count > 0)
            {
                // Collects only the distinct Ids; these Item objects carry nothing but Id and
                // serve as keys for the loop below.
                List<Item> newitm = (from t in itmlist
                                     group t by new { t.Id } into g
                                     select new Selrolio.Model.Erp.Item
                                     {
                                         Id = g.Key.Id
                                     }).ToList();
                foreach (var item in newitm)
                {
                    List<Selrolio.Model.Erp.Item> itms = itmlist.Where(a => a.Id == item.Id).ToList();
                    // An Id with several lines is collapsed by CombinationPromotionItem2; a single
                    // line is kept as the same object.
                    if (itms != null && itms.Count > 1)
                    {
                        itemlist.AddRange(CombinationPromotionItem2(itms).ToList());
                    }
                    else
                    {
                        itemlist.AddRange(itms);
                    }
                }
                // From here on the parameter refers to the per-Id merged list, not the caller's
                // list.
                itmlist = itemlist;
                // Promotion lines (res true) skip the second grouping and get their own subtotal
                // handling below.
                List<Item> items = itmlist.Where(a => a.res == true).ToList();
                // Ordinary lines merge only when every key field matches, Id included, so
                // g.Min(Id) equals the key Id and the quantities add up; res_amt is not copied
                // into the merged line.
                List<Item> itms2 = (from t in (itmlist.Where(a => a.res == false).ToList())
                                    group t by new { t.item_no, t.item_subno, t.Id, t.item_name, t.unit_no, t.res_item, t.source_price, t.sale_price, t.spec_flag, t.spec_flowid, t.min_saleprice, t.item_clsid, t.IsSpecPriceFlag, t.sup_id, t.deduct_rate, t.Shareatm
                        , t.res_item_subno, t._item_size, t.item_clsno, t.VipPrice, t.vip_integral, t.vip_spec_integral, t.item_brand, t.IsSpecAmtFlag, t.SubSpecAmt, t.CtrlPriceFlag
                                        } into g
                                    select new Selrolio.Model.Erp.Item
                                    {
                                        item_no = g.Key.item_no,
                                        item_subno = g.Key.item_subno,
                                        Id = g.Min(o => o.Id),
                                        item_name = g.Key.item_name,
                                        unit_no = g.Key.unit_no,
                                        source_price = g.Key.source_price,
                                        sale_price = g.Key.sale_price,
                                        spec_flag = g.Key.spec_flag,
                                        spec_flowid = g.Key.spec_flowid,
                                        deduct_rate = g.Key.deduct_rate,
                                        res_item = g.Key.res_item,
                                        min_saleprice = g.Key.min_saleprice,
                                        sup_id = g.Key.sup_id,
                                        item_clsid = g.Key.item_clsid,
                                        IsSpecPriceFlag = g.Key.IsSpecPriceFlag,
                                        sale_qty = g.Sum(o => o.sale_qty),
                                        Shareatm = g.Key.Shareatm,
                                        res_item_subno = g.Key.res_item_subno,
                                        _item_size = g.Key._item_size,
                                        item_clsno = g.Key.item_clsno,
                                        VipPrice = g.Key.VipPrice,
                                        vip_integral = g.Key.vip_integral,
                                        vip_spec_integral = g.Key.vip_spec_integral,
                                        item_brand = g.Key.item_brand,
                                        IsSpecAmtFlag = g.Key.IsSpecAmtFlag,
                                        SubSpecAmt = g.Key.SubSpecAmt,
                                        CtrlPriceFlag = g.Key.CtrlPriceFlag
                                    }).ToList();
                // Merged ordinary lines come first, then promotion lines, but the final sort by Id
                // decides the returned order.
                itms2.AddRange(items);
                newitemlist.AddRange(itms2);
                foreach (var item in newitemlist)
                {
                    // Keeps the unrounded quantity so the 3-decimal rounding below affects only
                    // the totals; the line's quantity is restored at the end, rounded to 4
                    // decimals.
                    decimal item_saleqty = item.sale_qty;//数量
                    if (!item.res)
                    {
                        // Ordinary lines report res_item_subno as their sub-number.
                        item.item_subno = item.res_item_subno;
                        item.sale_qty = Convert.ToDecimal(item.sale_qty.ToString("f3"));
                    }

                    item.sale_price = Convert.ToDecimal(item.sale_price.ToString("f2"));
                    // Example for an ordinary line: sale_qty 1.23456 becomes 1.235 and sale_price
                    // 9.999 becomes 10.00. With Shareatm 0 the subtotal is 12.35, and sale_qty is
                    // then reset to 1.2346.
                    item.subtotal = Convert.ToDecimal((item.sale_qty * item.sale_price + item.Shareatm).ToString("f2"));
                    // Sourcesubtotal uses source_price before it is rounded on the next line.
                    item.Sourcesubtotal = Convert.ToDecimal((item.sale_qty * item.source_price).ToString("f2"));
                    item.source_price = Convert.ToDecimal(item.source_price.ToString("f2"));
                    item.sale_qty = Convert.ToDecimal(item_saleqty.ToString("f4"));

                    if (item.res)
                    {
                        // Counts the result lines that share this Id, since a promotion and an
                        // ordinary line can keep the same Id after merging.
                        List<Item> items3 = newitemlist.Where(a => a.Id == item.Id).ToList();
                        // A lone, unflagged promotion line with no member, a positive res_amt and
                        // a 13-character res_item takes res_amt as both subtotal and source
                        // subtotal.
                        if (items3.Count == 1 && string.IsNullOrWhiteSpace(item.spec_flag) && VipInfo == null && item.res_amt > 0 && (item.res_item.Length == 13))//一棱一个货号，普通销售处理
                        {
                            item.subtotal = item.res_amt;
                            item.Sourcesubtotal = item.res_amt;
                        }
                        //价格类商品处理
                        if (item.IsSpecPriceFlag == "0")
                        {
                            // Price-type lines start from res_amt; the member-discount branch
                            // below may replace it.
                            item.subtotal = item.res_amt;
                            if (VipInfo != null && VipInfo.yh_flag == "1" && VipInfo.sale_way == "0")//会员打折处理
                            {
                                // IsVipDis is only set, not cleared, in this method, so it stays
                                // true for the remaining lines.
                                IsVipDis = true;
                            }
                            // Example: source_price 20 with vip_discount 0.8 gives 16. If
                            // sale_price is 18, the line is repriced at 16.00 and the subtotal is
                            // recomputed from the 4-decimal quantity plus Shareatm.
                            if (IsVipDis && item.source_price * VipInfo.vip_discount < item.sale_price)//会员使用折扣
                            {
                                item.sale_price = item.source_price * VipInfo.vip_discount;
                                item.sale_price = Convert.ToDecimal(item.sale_price.ToString("f2"));
                                item.subtotal = Convert.ToDecimal((item.sale_qty * item.sale_price + item.Shareatm).ToString("f2"));
                            }
                            else
                            {
                                item.subtotal = item.res_amt;
                            }
                        }
                        // res_amt is overwritten with the settled subtotal, so both hold the same
                        // value at this point for promotion lines.
                        item.res_amt = item.subtotal;
                    }

                    // Member points survive only for AC and BB lines, where deduct_jf is points
                    // per unit times the restored quantity.
                    if (item.spec_flag != "AC" && item.spec_flag != "BB")
                    {
                        item.vip_integral = 0;
                    }
                    else
                    {
                        item.deduct_jf = item.vip_integral * item.sale_qty;
                    }

                    // Special points survive for AC, BB, AB and BA lines and are copied to spec_jf
                    // without scaling by quantity.
                    if (item.spec_flag != "AC" && item.spec_flag != "BB" && item.spec_flag != "AB" && item.spec_flag != "BA")
                    {
                        item.vip_spec_integral = 0;
                    }
                    else
                    {
                        item.spec_jf = item.vip_spec_integral;
                    }
                    // AE lines with IsSpecAmtFlag take SubSpecAmt as subtotal, overriding every
                    // subtotal set above, while res_amt keeps its earlier value.
                    if (item.spec_flag == "AE" && item.IsSpecAmtFlag == true)
                    {
                        item.subtotal = item.SubSpecAmt;
                    }
                }
            }
            // Applies on every path, including the empty one.
            newitemlist = newitemlist.OrderByDescending(a => a.Id).ToList();
            return newitemlist;
        }

        /// <summary>
        /// 单品组合
        /// </summary>
        /// <param name="itmlist"></param>
        /// <returns></returns>
        private List<Item> CombinationPromotionItem2(List<Selrolio.Model.Erp.Item> itmlist)
        {
            // Lines identical in every key field, res included, become one line with summed
            // sale_qty and res_amt. spec_flag and spec_flowid are not in the key, so lines
            // differing only in those merge, and the values are reattached afterwards.
            List<Item> newitemlist = new List<Item>();
            if (itmlist != null && itmlist.Count > 0)
            {
                List<Item> items = (from t in itmlist.ToList()
                                    group t by new { t.item_no, t.item_subno, t.Id, t.item_name, t.unit_no, t.res_item, t.source_price, t.sale_price, t.min_saleprice, t.item_clsid, t.IsSpecPriceFlag, t.sup_id, t.deduct_rate, t.res_item_subno, t.Shareatm
                        , t._item_size, t.item_clsno, t.VipPrice, t.vip_integral, t.vip_spec_integral, t.item_brand, t.IsSpecAmtFlag, t.SubSpecAmt, t.res, t.CtrlPriceFlag
                                        } into g
                                    select new Selrolio.Model.Erp.Item
                                    {
                                        item_no = g.Key.item_no,
                                        item_subno = g.Key.item_subno,
                                        Id = g.Min(o => o.Id),
                                        item_name = g.Key.item_name,
                                        unit_no = g.Key.unit_no,
                                        source_price = g.Key.source_price,
                                        sale_price = g.Key.sale_price,
                                        Shareatm = g.Key.Shareatm,
                                        deduct_rate = g.Key.deduct_rate,
                                        res_item = g.Key.res_item,
                                        min_saleprice = g.Key.min_saleprice,
                                        sup_id = g.Key.sup_id,
                                        item_clsid = g.Key.item_clsid,
                                        IsSpecPriceFlag = g.Key.IsSpecPriceFlag,
                                        sale_qty = g.Sum(o => o.sale_qty),
                                        res_item_subno = g.Key.res_item_subno,
                                        _item_size = g.Key._item_size,
                                        item_clsno = g.Key.item_clsno,
                                        VipPrice = g.Key.VipPrice,
                                        vip_integral = g.Key.vip_integral,
                                        vip_spec_integral = g.Key.vip_spec_integral,
                                        item_brand = g.Key.item_brand,
                                        IsSpecAmtFlag = g.Key.IsSpecAmtFlag,
                                        SubSpecAmt = g.Key.SubSpecAmt,
                                        res = g.Key.res,
                                        res_amt = g.Sum(o => o.res_amt),
                                        CtrlPriceFlag = g.Key.CtrlPriceFlag
                                    }).ToList();
                newitemlist.AddRange(items);
                //合并后将整形活动促销标识赋值值
                foreach (var item1 in itmlist)
                {
                    // Finds the first merged line that matches this original on sale_price,
                    // res_item, res_item_subno and IsSpecAmtFlag. When several originals match the
                    // same merged line, the last one's spec_flag and spec_flowid remain.
                    Item item = newitemlist.Where(a => a.sale_price == item1.sale_price && a.res_item == item1.res_item && a.res_item_subno == item1.res_item_subno && a.IsSpecAmtFlag == item1.IsSpecAmtFlag).FirstOrDefault();
                    if (item != null)
                    {
                        item.spec_flag = item1.spec_flag;
                        item.spec_flowid = item1.spec_flowid;
                    }
                }
            }
            // Empty when the input is null or empty.
            return newitemlist;
        }

        /// <summary>
        /// 减现活动
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="VipNo"></param>
        /// <param name="ReduceCashItemlist">参与活动的商品</param>
        private void ThreePromotion(string BranchNo, string VipNo, List<Item> ReduceCashItemlist)
        {
            // Passes run in this order over the same list: quantity threshold on appointed items,
            // then appointed items, brands, classes and single items.
            AppointItemQtyReduceCash(BranchNo, ReduceCashItemlist);
            AppointItemReduceCash(BranchNo, ReduceCashItemlist);
            AppointBrandReduceCash(BranchNo, ReduceCashItemlist);
            AppointClsReduceCash(BranchNo, ReduceCashItemlist);
            SingleReduceCash(BranchNo, ReduceCashItemlist);
        }

        /// <summary>
        /// 指定商品满数量减现
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="ReduceCashItemlist"></param>
        private void AppointItemQtyReduceCash(string BranchNo, List<Selrolio.Model.Erp.Item> ReduceCashItemlist)
        {
            // For each active CE voucher at this branch, totals the cart quantity of its items and
            // picks the highest tier that quantity reaches. The reductions of all vouchers are
            // then folded into the ReduceCash field.
            try
            {
                List<reducecash> list = new List<reducecash>();
                List<PromotionDetail> PromotionDetaillist;
                // An unknown branch number, or a null branch list, ends the pass with no change.
                Selrolio.Model.Erp.ThisBranchInfo branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();
                if (branch == null)
                {
                    return;
                }
                // Keeps CE details for this branch that Timeslot accepts for their Instart_date
                // and Inend_date.
                PromotionDetaillist = PromotionList.Where(a => a.price_type == "CE" && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)).ToList();//满数量减现 CE
                if (PromotionDetaillist == null || PromotionDetaillist.Count() == 0)
                {
                    return;
                }

                //根据指定商品活动类型分类
                List<PromotionDetail> PromotionDetaillist3 = PromotionDetaillist.Where(a => a.other_flag == "00" || a.other_flag == "01").ToList();//需求是传数量:00,售价：01
                if (PromotionDetaillist3 != null && PromotionDetaillist3.Count > 0)
                {
                    List<PromotionDetail> sheetObj = (from t in PromotionDetaillist3
                                                      group t by new { t.voucher_no } into g
                                                      select new PromotionDetail
                                                      {
                                                          voucher_no = g.Key.voucher_no
                                                      }).ToList();

                    for (int j = 0; j < sheetObj.Count(); j++)
                    {
                        // Item matching uses all CE details of the voucher, not only those flagged
                        // 00 or 01.
                        List<PromotionDetail> items = PromotionDetaillist.Where(a => a.voucher_no == sheetObj[j].voucher_no).ToList();
                        decimal sjqty = 0;
                        // The applied-items text starts as the voucher number and a bar, then adds
                        // each matched sub-number after a comma, for example V1|,A1,A2 for two
                        // matched lines.
                        string item_subno = sheetObj[j].voucher_no + "|";
                        foreach (var item1 in items)
                        {
                            foreach (var item in ReduceCashItemlist)
                            {
                                if (item.item_subno == item1.item_subno)
                                {
                                    item_subno = item_subno + "," + item.item_subno;
                                    // The quantity adds up across every cart line whose sub-number
                                    // matches a detail of this voucher.
                                    sjqty += item.sale_qty;
                                }
                            }
                        }

                        // Tiers are tried from the largest full_amt down, and the loop breaks at
                        // the first one reached, so only the highest tier applies. Example: with
                        // tiers 3→5 and 5→10, 4 units yield one reduction of 5.
                        foreach (var item in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[j].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            //减现
                            if (item.full_amt <= sjqty)//按固定金额
                            {
                                reducecash rc = new reducecash();
                                rc.pay_way = "T";//默认为现金支付
                                rc.sell_way = "A";
                                rc.coin_no = "RMB";
                                rc.coin_rate = 1;
                                rc.pay_amount = item.deduct_amt;
                                rc.spec_flag = "CE";
                                rc.spec_flowid = item.flow_id;
                                // Appends the deduction to the item text, for example V1|,A1,A2|5.
                                rc.ReduceApplyItemSubNos = item_subno + "|" + item.deduct_amt.ToString();
                                list.Add(rc);
                                break;
                            }
                        }
                    }
                }

                // ReduceCash is replaced only when some voucher qualified; otherwise its earlier
                // value is left as it was.
                if (list != null && list.Count > 0)
                {
                    ReduceCash = new reducecash();
                    ReduceCash.pay_way = "T";//默认为现金支付
                    ReduceCash.sell_way = "A";
                    ReduceCash.coin_no = "RMB";
                    ReduceCash.coin_rate = 1;
                    // Amounts of all vouchers are summed, but only the first voucher's flow id is
                    // kept, and the item texts are joined with semicolons.
                    ReduceCash.pay_amount = list.Sum(a => a.pay_amount);
                    ReduceCash.spec_flag = "CE";
                    ReduceCash.spec_flowid = list.FirstOrDefault().spec_flowid;
                    ReduceCash.ReduceApplyItemSubNos = string.Join(";", list.Select(x => x.ReduceApplyItemSubNos).ToArray());
                }
            }
            catch (Exception error)
            {
                // Any failure is rethrown with the method name prefixed to the original message.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + error.Message);
            }
        }
    }
}
