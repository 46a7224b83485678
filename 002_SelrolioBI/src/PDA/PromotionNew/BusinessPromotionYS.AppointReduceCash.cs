/*
 * Works out spend-threshold cash deductions for two promotion kinds, "CD" lines matched to cart
 * items by item_subno and "CC" lines matched by brand, and folds them into the shared ReduceCash
 * payment record. Each method keeps the PromotionList lines for the branch that Timeslot accepts,
 * groups them by voucher_no, sums the rounded subtotals of matching cart items, and takes the
 * highest full_amt tier in SpecDetailBakList that the sum reaches. Each method makes two passes:
 * other_flag "00" ("0" as well for items) counts only cart items with a blank spec_flag, and "01"
 * counts them whatever their spec_flag. Items of every voucher that earns a deduction are added to
 * the shared jianxian list, and the brand method skips items already in that list.
 */
using Selrolio.BI.PDA.Promotion;
using Selrolio.BI.PDA.PromotionNew;
using Selrolio.Lib;
using Selrolio.Model.Erp;
using Newtonsoft.Json;
using Quartz.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Reflection;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// Builds one deduction per qualifying "CD" voucher and merges their total into ReduceCash,
        /// leaving ReduceCash unchanged when nothing qualifies.
        /// </summary>
        private void AppointItemReduceCash(string BranchNo, List<Item> ReduceCashItemlist)
        {
            try
            {
                // Collects one entry per voucher that reaches a tier. The entries are merged into
                // ReduceCash at the end and are never stored on their own.
                List<reducecash> Reducelist = new List<reducecash>();

                // If ThisBranchInfo is null or has no row with this branch_no, branch is null and
                // the method returns without touching ReduceCash or jianxian.
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();
                if (branch == null)
                {
                    return;
                }

                List<PromotionDetail> detailitem = PromotionList.Where(a => a.price_type == "CD" && (a.branch_id == branch.branch_id) && Timeslot(a.Instart_date, a.Inend_date)).ToList();

                if (detailitem == null || detailitem.Count() == 0) return;

                // Only these flags decide which vouchers the first pass handles. promolist below
                // still reads from detailitem, so every CD line of a chosen voucher is matched,
                // whatever its own other_flag.
                List<PromotionDetail> detail = detailitem.Where(a => a.other_flag == "00" || a.other_flag == "0")?.ToList();

                if (detail != null && detail.Count > 0)
                {

                    // Reduces the lines to their distinct voucher_no values, so each voucher is
                    // evaluated once even when it has many item lines.
                    List<PromotionDetail> sheetObj = detail.GroupBy(t => t.voucher_no)?.Select(m => new PromotionDetail
                    {
                        voucher_no = m.Key,
                    })?.ToList();

                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> list = new List<string>();

                        var promolist = detailitem.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();

                        decimal cash = 0;

                        // str becomes the audit string "voucher|,sub1,sub2", and the deduction is
                        // appended later. For example, voucher V1 with items A and B earning 10
                        // gives "V1|,A,B|10".
                        string str = sheetObj[i].voucher_no + "|";

                        foreach (var pro in promolist)
                        {
                            // list receives the promotion's own item_subno, whether or not that
                            // item is in the cart. These values are what gets added to jianxian
                            // when the voucher qualifies.
                            list.Add(pro.item_subno);

                            foreach (var item in ReduceCashItemlist)
                            {
                                // A cart item counts only when its spec_flag is blank. An item
                                // whose item_subno appears in several matching lines or vouchers
                                // is added to cash once for each match.
                                if (string.IsNullOrWhiteSpace(item.spec_flag) && item.item_subno == pro.item_subno)
                                {
                                    str += "," + item.item_subno;

                                    cash += Math.Round(item.subtotal, 2);
                                }
                            }
                        }

                        // Tiers are tried from the largest full_amt down, and the break takes the
                        // first one met, so at most one tier applies per voucher. For example,
                        // cash 120 against tiers 200/30, 100/10 and 50/5 skips 200 and applies
                        // 100, a deduction of 10.
                        foreach (var spec in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (spec.full_amt <= cash)
                            {
                                // Items are recorded in jianxian only after a tier is met. A
                                // voucher that reaches no tier leaves jianxian unchanged.
                                jianxian.AddRange(list);
                                reducecash reduce = new reducecash();
                                reduce.pay_way = "T";
                                reduce.sell_way = "A";
                                reduce.coin_no = "RMB";
                                reduce.coin_rate = 1;
                                reduce.pay_amount = spec.deduct_amt;
                                reduce.spec_flag = "CD";
                                reduce.spec_flowid = spec.flow_id;
                                reduce.ReduceApplyItemSubNos = str + "|" + spec.deduct_amt.ToString();
                                Reducelist.Add(reduce);
                                break;
                            }
                        }
                    }
                }


                // The second pass is the same as the first except that the spec_flag condition is
                // dropped.
                List<PromotionDetail> detail2 = detailitem.Where(a => a.other_flag == "01")?.ToList();

                if (detail2 != null && detail2.Count > 0)
                {
                    List<PromotionDetail> sheetObj = detail2.GroupBy(t => t.voucher_no)?.Select(m => new PromotionDetail
                    {
                        voucher_no = m.Key,
                    })?.ToList();

                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> list = new List<string>();

                        var promolist = detailitem.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();

                        decimal cash = 0;

                        string str = sheetObj[i].voucher_no + "|";

                        foreach (var pro in promolist)
                        {
                            list.Add(pro.item_subno);

                            foreach (var item in ReduceCashItemlist)
                            {
                                // With no spec_flag test, cart items already flagged by another
                                // promotion still count toward this voucher's threshold.
                                if (item.item_subno == pro.item_subno)
                                {
                                    str += "," + item.item_subno;
                                    cash += Math.Round(item.subtotal, 2);
                                }
                            }
                        }

                        foreach (var spec in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (spec.full_amt <= cash)
                            {
                                jianxian.AddRange(list);
                                reducecash reduce = new reducecash();
                                reduce.pay_way = "T";
                                reduce.sell_way = "A";
                                reduce.coin_no = "RMB";
                                reduce.coin_rate = 1;
                                reduce.pay_amount = spec.deduct_amt;
                                reduce.spec_flag = "CD";
                                reduce.spec_flowid = spec.flow_id;
                                reduce.ReduceApplyItemSubNos = str + "|" + spec.deduct_amt.ToString();
                                Reducelist.Add(reduce);
                                break;
                            }
                        }
                    }
                }

                // Reducelist is never null here, so the Count check alone decides whether there is
                // anything to merge.
                if (Reducelist != null && Reducelist.Count > 0)
                {
                    if (ReduceCash != null)
                    {
                        // Adds to the record already built earlier in the same order. That record
                        // keeps its own spec_flag and spec_flowid, and the new entries are
                        // appended after a ";" separator.
                        ReduceCash.pay_amount = ReduceCash.pay_amount + Reducelist.Sum(a => a.pay_amount);
                        ReduceCash.ReduceApplyItemSubNos = ReduceCash.ReduceApplyItemSubNos + ";" + string.Join(";", Reducelist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                    }
                    else
                    {
                        reducecash reduce = new reducecash();
                        reduce.pay_way = "T";
                        reduce.sell_way = "A";
                        reduce.coin_no = "RMB";
                        reduce.coin_rate = 1;
                        reduce.pay_amount = Reducelist.Sum(a => a.pay_amount);
                        reduce.spec_flag = "CD";
                        // With several qualifying vouchers, only the first voucher's flow_id is
                        // kept. The amount and the audit string still cover all of them.
                        reduce.spec_flowid = Reducelist.FirstOrDefault().spec_flowid;
                        reduce.ReduceApplyItemSubNos = string.Join(";", Reducelist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                        ReduceCash = reduce;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the method name placed before the original message. The new
                // exception receives only that text, so the original stack trace is not carried
                // along.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        /// <summary>
        /// The brand-based version of the item method. Each "CC" promotion line's item_id is
        /// compared with a cart item's item_brand, and any cart item already in jianxian is
        /// excluded.
        /// </summary>
        private void AppointBrandReduceCash(string BranchNo, List<Item> ReduceCashItemlist)
        {
            try
            {

                List<reducecash> Reducelist = new List<reducecash>();

                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();
                if (branch == null)
                {
                    return;
                }

                // Same branch and time-slot filter as the item method, but for price_type "CC".
                List<PromotionDetail> detailitem = PromotionList.Where(a => a.price_type == "CC" && (a.branch_id == branch.branch_id) && Timeslot(a.Instart_date, a.Inend_date)).ToList();

                if (detailitem == null || detailitem.Count() == 0) return;

                // Unlike the item pass, only "00" is accepted here, not "0".
                List<PromotionDetail> detail = detailitem.Where(a => a.other_flag == "00")?.ToList();

                if (detail != null && detail.Count > 0)
                {

                    List<PromotionDetail> sheetObj = detail.GroupBy(t => t.voucher_no)?.Select(m => new PromotionDetail
                    {
                        voucher_no = m.Key,
                    })?.ToList();

                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> list = new List<string>();

                        var promolist = detailitem.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();

                        decimal cash = 0;

                        string str = sheetObj[i].voucher_no + "|";

                        foreach (var pro in promolist)
                        {

                            foreach (var item in ReduceCashItemlist)
                            {
                                // Items are checked against jianxian while the total is being
                                // summed. An item claimed by an earlier voucher that qualified, or
                                // by the item method if it ran first, adds nothing to this
                                // voucher's total.
                                if (string.IsNullOrWhiteSpace(item.spec_flag) && !jianxian.Contains(item.item_subno) && item.item_brand == pro.item_id)
                                {
                                    // Here list holds the matching cart items, not the promotion's
                                    // item_id, because item_id holds a brand value in this
                                    // comparison.
                                    list.Add(item.item_subno);

                                    str += "," + item.item_subno;

                                    cash += Math.Round(item.subtotal, 2);
                                }
                            }
                        }

                        // The tier choice is the same as in the item method: the largest full_amt
                        // that does not exceed cash, with at most one tier per voucher.
                        foreach (var spec in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (spec.full_amt <= cash)
                            {
                                // Claiming the items here keeps later CC vouchers in either pass
                                // from counting them again toward their own thresholds.
                                jianxian.AddRange(list);
                                reducecash reduce = new reducecash();
                                reduce.pay_way = "T";
                                reduce.sell_way = "A";
                                reduce.coin_no = "RMB";
                                reduce.coin_rate = 1;
                                reduce.pay_amount = spec.deduct_amt;
                                reduce.spec_flag = "CC";
                                reduce.spec_flowid = spec.flow_id;
                                reduce.ReduceApplyItemSubNos = str + "|" + spec.deduct_amt.ToString();
                                Reducelist.Add(reduce);
                                break;
                            }
                        }


                    }
                }




                // The "01" pass runs after "00", so brand items claimed by a qualifying "00"
                // voucher are already excluded from it.
                List<PromotionDetail> detail2 = detailitem.Where(a => a.other_flag == "01")?.ToList();


                if (detail2 != null && detail2.Count > 0)
                {

                    List<PromotionDetail> sheetObj = detail2.GroupBy(t => t.voucher_no)?.Select(m => new PromotionDetail
                    {
                        voucher_no = m.Key,
                    })?.ToList();

                    for (int i = 0; i < sheetObj.Count(); i++)
                    {
                        List<string> list = new List<string>();

                        var promolist = detailitem.Where(a => a.voucher_no == sheetObj[i].voucher_no).ToList();

                        decimal cash = 0;

                        string str = sheetObj[i].voucher_no + "|";

                        foreach (var pro in promolist)
                        {
                            foreach (var item in ReduceCashItemlist)
                            {
                                // The spec_flag condition is dropped here, but the jianxian
                                // exclusion is kept.
                                if (!jianxian.Contains(item.item_subno) && item.item_brand == pro.item_id)
                                {
                                    list.Add(item.item_subno);
                                    str += "," + item.item_subno;
                                    cash += Math.Round(item.subtotal, 2);
                                }
                            }
                        }

                        foreach (var spec in SpecDetailBakList.Where(a => a.sheet_no == sheetObj[i].voucher_no).OrderByDescending(b => b.full_amt).ToList())
                        {
                            if (spec.full_amt <= cash)
                            {
                                jianxian.AddRange(list);
                                reducecash reduce = new reducecash();
                                reduce.pay_way = "T";
                                reduce.sell_way = "A";
                                reduce.coin_no = "RMB";
                                reduce.coin_rate = 1;
                                reduce.pay_amount = spec.deduct_amt;
                                reduce.spec_flag = "CC";
                                reduce.spec_flowid = spec.flow_id;
                                reduce.ReduceApplyItemSubNos = str + "|" + spec.deduct_amt.ToString();
                                Reducelist.Add(reduce);
                                break;
                            }
                        }
                    }
                }

                // The merge is the same as in the item method. A new record is tagged "CC", but an
                // existing record keeps whatever spec_flag it already has.
                if (Reducelist != null && Reducelist.Count > 0)
                {
                    if (ReduceCash != null)
                    {
                        ReduceCash.pay_amount = ReduceCash.pay_amount + Reducelist.Sum(a => a.pay_amount);
                        ReduceCash.ReduceApplyItemSubNos = ReduceCash.ReduceApplyItemSubNos + ";" + string.Join(";", Reducelist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                    }
                    else
                    {
                        reducecash reduce = new reducecash();
                        reduce.pay_way = "T";
                        reduce.sell_way = "A";
                        reduce.coin_no = "RMB";
                        reduce.coin_rate = 1;
                        reduce.pay_amount = Reducelist.Sum(a => a.pay_amount);
                        reduce.spec_flag = "CC";
                        reduce.spec_flowid = Reducelist.FirstOrDefault().spec_flowid;
                        reduce.ReduceApplyItemSubNos = string.Join(";", Reducelist.Select(x => x.ReduceApplyItemSubNos).ToArray());
                        ReduceCash = reduce;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps the failure in the same way as the item method, so the message shows which
                // of the two methods failed.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }


    }
}
