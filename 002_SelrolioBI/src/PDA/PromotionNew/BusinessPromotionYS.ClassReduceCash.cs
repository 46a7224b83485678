/*
 * Works out cash-reduction amounts for a branch's current promotions and adds them to the shared
 * ReduceCash record. AppointClsReduceCash uses price_type "CB" promotions: it matches items to
 * promotion rows by item_clsid against item_id, totals them per voucher, and picks the highest
 * full_amt tier from SpecDetailBakList that the total reaches. SingleReduceCash uses price_type
 * "CA" promotions: it totals the whole item list and keeps only the single largest deduction it
 * finds. Item sub-numbers claimed by AppointClsReduceCash are added to jianxian, and
 * SingleReduceCash leaves those items out of its totals, so calling them in that order stops one
 * item feeding both discounts.
 */
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// 指定现金
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="ReduceCashItemlist"></param>
        private void AppointClsReduceCash(string BranchNo, List<Item> ReduceCashItemlist)
        {
            try
            {
                // Collects one reducecash entry per voucher whose threshold is met; the entries
                // are merged into ReduceCash only at the end.
                List<reducecash> rclist = new List<reducecash>();
                // A null ThisBranchInfo or an unknown BranchNo makes the method return without
                // touching ReduceCash or jianxian.
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();
                if (branch == null)
                {
                    return;
                }
                // Timeslot filters out promotion rows whose Instart_date/Inend_date window does
                // not apply.
                List<PromotionDetail> promlist = PromotionList.Where(a => a.price_type == "CB"
                && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)).ToList();
                if (promlist == null || promlist.Count() == 0)
                {
                    return;
                }
                // Rows flagged "00" differ from "01" rows only in that items with a non-blank
                // spec_flag are left out of the total.
                List<PromotionDetail> specialpartakelist = promlist.Where(a => a.other_flag == "00").ToList();
                if (specialpartakelist != null && specialpartakelist.Count > 0)
                {
                    // Grouping by voucher_no gives one pass per voucher, however many item rows it
                    // has.
                    var sheetObj = specialpartakelist.GroupBy(t => t.voucher_no).Select(m => new PromotionDetail { voucher_no = m.Key }).ToList();
                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> matchedSubNos = new List<string>();
                        // Takes every CB row of the voucher from promlist, so a voucher with both
                        // "00" and "01" rows is totalled here over all of them.
                        var reducelist = promlist.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();
                        decimal totalprice = 0;
                        // The string builds up as "voucher|,sub1,sub2", with a leading comma after
                        // the bar; the deduction is appended after a second bar once a tier is
                        // chosen.
                        string reduceApplyItemSubNos = sheetObj[i].voucher_no + "|";
                        foreach (PromotionDetail remo in reducelist)
                        {
                            foreach (var v in ReduceCashItemlist)
                            {
                                // An item joins the total only if no earlier voucher has already
                                // claimed it through jianxian.
                                if (string.IsNullOrWhiteSpace(v.spec_flag) && !jianxian.Contains(v.item_subno) && v.item_clsid == remo.item_id)
                                {
                                    matchedSubNos.Add(v.item_subno);
                                    reduceApplyItemSubNos = reduceApplyItemSubNos + "," + v.item_subno;
                                    totalprice += Math.Round(v.subtotal, 2);
                                }
                            }
                        }
                        // Tiers are tried from the highest full_amt down, so the first tier the
                        // total reaches is the best one. For example, with tiers of 200 and 100
                        // and a total of 250, the 200 tier is taken; with a total of 150 the 100
                        // tier is taken; with a total of 80 none is taken.
                        foreach (SpecDetailBak specialinfo in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (specialinfo.full_amt <= totalprice)
                            {
                                // Items are claimed only when a tier is met; if no tier qualifies,
                                // their sub-numbers stay free for later vouchers and for the "01"
                                // pass.
                                jianxian.AddRange(matchedSubNos);
                                reducecash rc = new reducecash();
                                rc.pay_way = "T";
                                rc.sell_way = "A";
                                rc.coin_no = "RMB";
                                rc.coin_rate = 1;
                                rc.pay_amount = specialinfo.deduct_amt;
                                rc.spec_flag = "CB";
                                rc.spec_flowid = specialinfo.flow_id;
                                // Yields, for example, "V1|,A,B|" followed by deduct_amt's
                                // ToString() output.
                                rc.ReduceApplyItemSubNos = reduceApplyItemSubNos + "|" + specialinfo.deduct_amt.ToString();
                                rclist.Add(rc);
                                break;
                            }
                        }
                    }
                }
                //部分参加
                List<PromotionDetail> specialpartakelist1 = promlist.Where(a => a.other_flag == "01").ToList();
                if (specialpartakelist1 != null && specialpartakelist1.Count > 0)
                {
                    // Same per-voucher tier matching as the "00" pass, except that items with a
                    // spec_flag are also counted. Items claimed above are still skipped because
                    // jianxian now holds them.
                    var sheetObj = specialpartakelist1.GroupBy(t => t.voucher_no).Select(m => new PromotionDetail { voucher_no = m.Key }).ToList();
                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> matchedSubNos = new List<string>();
                        var reducelist = promlist.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();
                        decimal totalprice = 0;
                        string reduceApplyItemSubNos = sheetObj[i].voucher_no + "|";
                        foreach (PromotionDetail remo in reducelist)
                        {
                            foreach (var v in ReduceCashItemlist)
                            {
                                if (!jianxian.Contains(v.item_subno) && v.item_clsid == remo.item_id)
                                {
                                    matchedSubNos.Add(v.item_subno);
                                    reduceApplyItemSubNos = reduceApplyItemSubNos + "," + v.item_subno;
                                    totalprice += Math.Round(v.subtotal, 2);
                                }
                            }
                        }
                        foreach (SpecDetailBak specialinfo in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (specialinfo.full_amt <= totalprice)
                            {
                                jianxian.AddRange(matchedSubNos);
                                reducecash rc = new reducecash();
                                rc.pay_way = "T";
                                rc.sell_way = "A";
                                rc.coin_no = "RMB";
                                rc.coin_rate = 1;
                                rc.pay_amount = specialinfo.deduct_amt;
                                rc.spec_flag = "CB";
                                rc.spec_flowid = specialinfo.flow_id;
                                rc.ReduceApplyItemSubNos = reduceApplyItemSubNos + "|" + specialinfo.deduct_amt.ToString();
                                rclist.Add(rc);
                                break;
                            }
                        }
                    }
                }

                // Every entry produced here is applied, so their pay_amount values are summed
                // rather than only the largest being kept.
                if (rclist != null && rclist.Count > 0)
                {
                    if (ReduceCash != null)
                    {
                        ReduceCash.pay_amount = ReduceCash.pay_amount + rclist.Sum(a => a.pay_amount);
                        // Appended entries are separated by ";", and the new entries are also
                        // joined to each other with ";".
                        ReduceCash.ReduceApplyItemSubNos = ReduceCash.ReduceApplyItemSubNos + ";" + string.Join(";", rclist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                    }
                    else
                    {
                        ReduceCash = new reducecash();
                        ReduceCash.pay_way = "T";
                        ReduceCash.sell_way = "A";
                        ReduceCash.coin_no = "RMB";
                        ReduceCash.coin_rate = 1;
                        ReduceCash.pay_amount = rclist.Sum(a => a.pay_amount);
                        ReduceCash.spec_flag = "CB";
                        // A newly created ReduceCash carries only the first entry's flow id, even
                        // when several vouchers contributed to the amount.
                        ReduceCash.spec_flowid = rclist.FirstOrDefault().spec_flowid;
                        ReduceCash.ReduceApplyItemSubNos = string.Join(";", rclist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                    }
                }
            }
            catch (System.Exception ex2)
            {
                // The failure is re-raised as a new Exception whose message is the method name
                // followed directly by the original message.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex2.Message);
            }

        }

        /// <summary>
        /// 单品现金
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="ReduceCashItemlist"></param>
        private void SingleReduceCash(string BranchNo, List<Item> ReduceCashItemlist)
        {
            try
            {
                List<reducecash> rclist = new List<reducecash>();
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();
                if (branch == null)
                {
                    return;
                }
                // Only price_type "CA" rows for this branch and time window take part.
                List<PromotionDetail> promlist = PromotionList.Where(a => a.price_type == "CA"
                && a.branch_id == branch.branch_id && Timeslot(a.Instart_date, a.Inend_date)).ToList();
                if (promlist == null || promlist.Count() == 0)
                {
                    return;
                }
                //全品参加
                List<PromotionDetail> speciallist = promlist.Where(a => a.other_flag == "00").ToList();
                if (speciallist != null && speciallist.Count > 0)
                {
                    // Selects the row with the highest sn; if several rows share it, the first in
                    // list order wins, and only that row's voucher is used.
                    PromotionDetail specialinfo = speciallist.Where(a => a.sn == speciallist.Max(b => b.sn)).FirstOrDefault();
                    // Ordering by Deduct_amt from highest to lowest means the loop below takes the
                    // largest deduction whose Full_amt the total reaches.
                    List<PromotionDetail> speciallist1 = speciallist.Where(a => a.voucher_no == specialinfo.voucher_no).OrderByDescending(b => b.Deduct_amt).ToList();
                    decimal totalatm = 0;
                    string reduceApplyItemSubNos = specialinfo.voucher_no + "|";
                    // When jianxian holds claimed items, those items are excluded. The line amount
                    // is then recomputed as sale_qty * sale_price + Shareatm rather than taken
                    // from subtotal.
                    if (jianxian != null && jianxian.Count > 0)
                    {
                        ReduceCashItemlist.Where(a => string.IsNullOrWhiteSpace(a.spec_flag) && !jianxian.Contains(a.item_subno)).ToList().ForEach(b =>
                        {
                            // The item's category is not checked here; every unclaimed item with a
                            // blank spec_flag counts toward the total.
                            totalatm += Math.Round((b.sale_qty * b.sale_price) + b.Shareatm, 2);
                            reduceApplyItemSubNos = reduceApplyItemSubNos + "," + b.item_subno;
                        });
                    }
                    else
                    {
                        ReduceCashItemlist.Where(a => string.IsNullOrWhiteSpace(a.spec_flag)).ToList().ForEach(b =>
                        {
                            totalatm += Math.Round(b.subtotal, 2);
                            reduceApplyItemSubNos = reduceApplyItemSubNos + "," + b.item_subno;
                        });
                    }


                    // For example, with rows (Full_amt 300, Deduct_amt 50) and (Full_amt 100,
                    // Deduct_amt 10) and a total of 250, the 50 row fails and the 10 row is taken.
                    // Items are not added to jianxian here.
                    foreach (PromotionDetail flow in speciallist1)
                    {
                        if (flow.Full_amt <= totalatm)
                        {
                            reducecash rc = new reducecash();
                            rc.pay_way = "T";
                            rc.sell_way = "A";
                            rc.coin_no = "RMB";
                            rc.coin_rate = 1;
                            rc.pay_amount = flow.Deduct_amt;
                            rc.spec_flag = "CA";
                            rc.spec_flowid = flow.flow_id;
                            rc.ReduceApplyItemSubNos = reduceApplyItemSubNos + "|" + flow.Deduct_amt.ToString();
                            rclist.Add(rc);
                            break;
                        }
                    }
                }

                List<PromotionDetail> specialpartakelist = promlist.Where(a => a.other_flag == "01").ToList();
                if (specialpartakelist != null && specialpartakelist.Count > 0)
                {
                    // Same selection as the "00" branch, applied to rows flagged "01".
                    PromotionDetail specialinfo = specialpartakelist.Where(a => a.sn == specialpartakelist.Max(b => b.sn)).FirstOrDefault();
                    List<PromotionDetail> specialpartakelist1 = specialpartakelist.Where(a => a.voucher_no == specialinfo.voucher_no).OrderByDescending(b => b.Deduct_amt).ToList();
                    decimal totalatm = 0;
                    string reduceApplyItemSubNos = specialinfo.voucher_no + "|";
                    if (jianxian != null && jianxian.Count > 0)
                    {
                        // Unlike the "00" branch, items with a non-blank spec_flag are counted as
                        // well.
                        ReduceCashItemlist.Where(a => !jianxian.Contains(a.item_subno)).ToList().ForEach(b =>
                        {
                            totalatm += Math.Round((b.sale_qty * b.sale_price) + b.Shareatm, 2);
                            reduceApplyItemSubNos = reduceApplyItemSubNos + "," + b.item_subno;
                        });
                    }
                    else
                    {
                        // When nothing has been claimed, every item in the list is totalled from
                        // subtotal.
                        ReduceCashItemlist.ForEach(b =>
                        {
                            totalatm += Math.Round(b.subtotal, 2);
                            reduceApplyItemSubNos = reduceApplyItemSubNos + "," + b.item_subno;
                        });
                    }

                    foreach (PromotionDetail flow in specialpartakelist1)
                    {
                        if (flow.Full_amt <= totalatm)
                        {
                            reducecash rc = new reducecash();
                            rc.pay_way = "T";
                            rc.sell_way = "A";
                            rc.coin_no = "RMB";
                            rc.coin_rate = 1;
                            rc.pay_amount = flow.Deduct_amt;
                            rc.spec_flag = "CA";
                            rc.spec_flowid = flow.flow_id;
                            rc.ReduceApplyItemSubNos = reduceApplyItemSubNos + "|" + flow.Deduct_amt.ToString();
                            rclist.Add(rc);
                            break;
                        }
                    }
                }
                // At most two candidates exist here, one from the "00" branch and one from the
                // "01" branch, and only the one with the larger pay_amount is applied.
                if (rclist != null && rclist.Count > 0)
                {
                    if (ReduceCash != null)
                    {
                        // Only the chosen entry's amount and string are added. The existing
                        // spec_flag and spec_flowid stay as they were, for example "CB" values
                        // from AppointClsReduceCash.
                        var reducecash = rclist.OrderByDescending(a => a.pay_amount).FirstOrDefault();
                        ReduceCash.pay_amount = ReduceCash.pay_amount + reducecash.pay_amount;
                        ReduceCash.ReduceApplyItemSubNos = ReduceCash.ReduceApplyItemSubNos + ";" + reducecash.ReduceApplyItemSubNos;
                    }
                    else
                    {
                        // The chosen entry object itself becomes ReduceCash, carrying spec_flag
                        // "CA" and its own flow id.
                        ReduceCash = rclist.OrderByDescending(a => a.pay_amount)?.FirstOrDefault();
                    }
                }

            }
            catch (Exception ex2)
            {
                // Wraps the failure the same way as AppointClsReduceCash, with the method name
                // placed directly before the original message.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex2.Message);
            }
        }
    }
}
