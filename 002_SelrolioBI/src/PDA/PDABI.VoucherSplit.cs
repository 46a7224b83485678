/*
 * Spreads a voucher payment over the lines of a sale request by setting each line's deduct_amt.
 * There are two overloads: one for PosTSalessRequest and a matching one for
 * PosTSalessFirstRequest. The channel's productCode picks which payment row is used. Codes 2 and
 * 27 use the first pay_way "T" row, whose ReduceApplyItemSubNos may list explicit amounts per
 * line. Codes 5 and 24 use the first pay_way "W" row, whose ReduceApplyItemSubNos may limit which
 * lines share the amount. Each split follows sale_amt, rounds every share except the last to two
 * decimals, and gives the last line the rest. RunErpProcedureCommonFunc passes a stored-procedure
 * request on to CyravanBI.
 */
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selrolio.BI.PDA
{
    public partial class PDABI : BaseBI
    {
        /// <summary> 售货单明细面值卡末端拆分异常数据逻辑 </summary>
        private void ReduceApplyItemSubNosSplitForYsZy(PosTSalessRequest req)
        {
            // Any other productCode leaves the request unchanged. The two branches differ in which
            // payment row they read and how they choose the lines that share it.
            if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
            {
                // 支付券额
                var paydetail = req.salespaydetail?.FirstOrDefault(x => x.pay_way == "T");
                // Only the first pay_way "T" row is used. If salespaydetail is null or has no such
                // row, nothing is changed.
                if (paydetail != null)
                {
                    // A zero or negative amount has nothing to spread, so every deduct_amt keeps
                    // the value it arrived with.
                    if (paydetail.pay_amt > 0)
                    {
                        // flag becomes true when the explicit split text is rejected: a malformed
                        // entry, an amount that won't parse, or amounts that don't add up to
                        // pay_amt.
                        var flag = false;
                        // Each parsed entry is kept as (first field, item_subno list, amount) for
                        // the explicit split further down.
                        var apply = new List<Tuple<string, string, decimal>>();
                        if (!string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos))
                        {
                            var sumDecimal = 0M;
                            // Entries are separated by ';' and empty pieces are skipped, so a
                            // trailing ';' does no harm. Example: "1|1,2|6.00;2|3|4.00" gives two
                            // entries, with amounts 6.00 and 4.00.
                            foreach (var item in paydetail.ReduceApplyItemSubNos.Split(';'))
                            {
                                if (!string.IsNullOrEmpty(item))
                                {
                                    // 商品行号|商品子行号|抵扣金额
                                    var temps = item.Split('|');
                                    // An entry that doesn't have exactly three '|' fields stops
                                    // parsing at once, and the whole payment falls back to the
                                    // proportional split.
                                    if (temps.Length != 3)
                                    {
                                        flag = true;
                                        break;
                                    }
                                    else
                                    {
                                        var tempDecimal = 0M;
                                        // decimal.TryParse with no culture argument uses the
                                        // current culture, so the amount text must use its decimal
                                        // separator. A parse failure also stops parsing.
                                        if (!decimal.TryParse(temps[2], out tempDecimal))
                                        {
                                            flag = true;
                                            break;
                                        }
                                        else
                                        {
                                            sumDecimal += tempDecimal;
                                            apply.Add(new Tuple<string, string, decimal>(temps[0], temps[1], tempDecimal));
                                        }
                                    }
                                }
                            }
                            // The explicit amounts must add up exactly to pay_amt. With pay_amt
                            // 10.00 the example above passes, while entries of 6.00 and 3.99 would
                            // set flag.
                            if (sumDecimal != paydetail.pay_amt)
                            {
                                flag = true;
                            }
                        }
                        // Fallback: when the text is empty or rejected, pay_amt is spread over
                        // every sales line by sale_amt, and each line's existing deduct_amt is
                        // overwritten.
                        if (flag || string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos))
                        {
                            // This is a decimal? total. If any line's sale_amt is null, the lifted
                            // addition makes the total null; null > 0 is false, so no line is
                            // changed.
                            decimal? sumsale_amt = 0M;
                            var list = new List<PosTSalessDetailRequest>();
                            if (req.salesdetail != null)
                            {
                                foreach (var q in req.salesdetail)
                                {
                                    sumsale_amt += q.sale_amt;
                                    list.Add(q);
                                }
                            }
                            // A total of zero or less skips the split, which also keeps the
                            // division below from dividing by zero.
                            if (sumsale_amt > 0)
                            {
                                var temppay_amt = paydetail.pay_amt;
                                // Worked example: pay_amt 10.00 over sale_amt 3, 3, 3 (total 9).
                                // Each of the first two lines gets 10*3/9 = 3.333…, rounded to
                                // 3.33. The last line gets the remainder, 10.00 - 6.66 = 3.34.
                                for (var i = 0; i < list.Count; i++)
                                {
                                    if (i == list.Count - 1)
                                    {
                                        // The last line gets whatever is left after the rounded
                                        // shares, so any rounding difference lands there and the
                                        // line amounts add up to pay_amt exactly.
                                        list[i].deduct_amt = temppay_amt;
                                    }
                                    else
                                    {
                                        // Formatting with "f2" and converting back rounds the
                                        // share to two decimals. GetValueOrDefault turns a null
                                        // product into 0.
                                        list[i].deduct_amt = Convert.ToDecimal((paydetail.pay_amt * list[i].sale_amt / sumsale_amt).GetValueOrDefault().ToString("f2"));
                                        temppay_amt -= list[i].deduct_amt;
                                    }
                                }
                            }

                            // The fallback is logged as an error with the amount and the raw split
                            // text, after the shares have been written.
                            Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, "PDA:ReduceApplyItemSubNosSplitForYsZy", $" 分摊异常状态:Amt:{paydetail.pay_amt}ReduceApplyItemSubNos:{paydetail.ReduceApplyItemSubNos}", "");
                        }
                        else
                        {
                            // Explicit split: each entry spreads its own amount over the lines it
                            // names, separately from the other entries.
                            foreach (var item in apply)
                            {
                                decimal? applysumsale_amt = 0M;
                                var applylist = new List<PosTSalessDetailRequest>();
                                if (req.salesdetail != null)
                                {
                                    foreach (var q in req.salesdetail)
                                    {
                                        // Matches whole item_subno values in the entry's comma
                                        // list by wrapping both sides in commas. For example,
                                        // "1,12" becomes ",1,12,", which contains ",12," but not
                                        // ",2,".
                                        if (("," + item.Item2 + ",").Contains("," + q.item_subno + ","))
                                        {
                                            applysumsale_amt += q.sale_amt;
                                            applylist.Add(q);
                                        }
                                    }
                                }
                                // If no line matches, or a matched line has a null sale_amt, this
                                // entry's amount is not applied to any line.
                                if (applysumsale_amt > 0)
                                {
                                    var temppay_amt = item.Item3;
                                    for (var i = 0; i < applylist.Count; i++)
                                    {
                                        if (i == applylist.Count - 1)
                                        {
                                            // Here shares are added to the existing deduct_amt
                                            // instead of replacing it, so a line named by several
                                            // entries collects all their amounts. A null value
                                            // starts from 0.
                                            applylist[i].deduct_amt = applylist[i].deduct_amt.GetValueOrDefault() + temppay_amt;
                                        }
                                        else
                                        {
                                            // Uses the same two-decimal rounding as the fallback,
                                            // but based on this entry's amount and the matched
                                            // lines' total. The last matched line takes the
                                            // remainder.
                                            var temp = Convert.ToDecimal((item.Item3 * applylist[i].sale_amt / applysumsale_amt).GetValueOrDefault().ToString("f2"));
                                            applylist[i].deduct_amt = applylist[i].deduct_amt.GetValueOrDefault() + temp;
                                            temppay_amt -= temp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
            {
                // For these codes only the first pay_way "W" row is read. There is no per-entry
                // amount syntax here and nothing is logged.
                var paydetail = req.salespaydetail?.FirstOrDefault(x => x.pay_way == "W");
                if (paydetail != null)
                {
                    if (paydetail.pay_amt > 0)
                    {
                        decimal? sumsale_amt = 0M;
                        var list = new List<PosTSalessDetailRequest>();
                        if (req.salesdetail != null)
                        {
                            foreach (var q in req.salesdetail)
                            {
                                // An empty ReduceApplyItemSubNos includes every line. Otherwise it
                                // is a comma list of item_subno values, each matched as a whole
                                // value the same way as in the explicit split.
                                if (string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos) || ("," + paydetail.ReduceApplyItemSubNos + ",").Contains("," + q.item_subno + ","))
                                {
                                    sumsale_amt += q.sale_amt;
                                    list.Add(q);
                                }
                            }
                        }
                        if (sumsale_amt > 0)
                        {
                            var temppay_amt = paydetail.pay_amt;
                            for (var i = 0; i < list.Count; i++)
                            {
                                if (i == list.Count - 1)
                                {
                                    // This is an assignment, not an addition: each included line's
                                    // deduct_amt is replaced, and the last included line takes
                                    // what remains of pay_amt.
                                    list[i].deduct_amt = temppay_amt;
                                }
                                else
                                {
                                    list[i].deduct_amt = Convert.ToDecimal((paydetail.pay_amt * list[i].sale_amt / sumsale_amt).GetValueOrDefault().ToString("f2"));
                                    temppay_amt -= list[i].deduct_amt;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 售货单明细面值卡末端拆分异常数据逻辑 </summary>
        private void ReduceApplyItemSubNosSplitForYsZy(PosTSalessFirstRequest req)
        {
            // Runs the same steps as the PosTSalessRequest overload. Only the request type
            // differs; its salesdetail lines are the same PosTSalessDetailRequest type.
            if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
            {
                // 支付券额
                var paydetail = req.salespaydetail?.FirstOrDefault(x => x.pay_way == "T");
                if (paydetail != null)
                {
                    if (paydetail.pay_amt > 0)
                    {
                        var flag = false;
                        var apply = new List<Tuple<string, string, decimal>>();
                        if (!string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos))
                        {
                            var sumDecimal = 0M;
                            foreach (var item in paydetail.ReduceApplyItemSubNos.Split(';'))
                            {
                                if (!string.IsNullOrEmpty(item))
                                {
                                    // 商品行号|商品子行号|抵扣金额
                                    var temps = item.Split('|');
                                    if (temps.Length != 3)
                                    {
                                        flag = true;
                                        break;
                                    }
                                    else
                                    {
                                        var tempDecimal = 0M;
                                        if (!decimal.TryParse(temps[2], out tempDecimal))
                                        {
                                            flag = true;
                                            break;
                                        }
                                        else
                                        {
                                            sumDecimal += tempDecimal;
                                            apply.Add(new Tuple<string, string, decimal>(temps[0], temps[1], tempDecimal));
                                        }
                                    }
                                }
                            }
                            if (sumDecimal != paydetail.pay_amt)
                            {
                                flag = true;
                            }
                        }
                        // As above, an empty or rejected split text sends pay_amt over all lines,
                        // overwriting deduct_amt, and then logs the error.
                        if (flag || string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos))
                        {
                            decimal? sumsale_amt = 0M;
                            var list = new List<PosTSalessDetailRequest>();
                            if (req.salesdetail != null)
                            {
                                foreach (var q in req.salesdetail)
                                {
                                    sumsale_amt += q.sale_amt;
                                    list.Add(q);
                                }
                            }
                            if (sumsale_amt > 0)
                            {
                                var temppay_amt = paydetail.pay_amt;
                                for (var i = 0; i < list.Count; i++)
                                {
                                    if (i == list.Count - 1)
                                    {
                                        list[i].deduct_amt = temppay_amt;
                                    }
                                    else
                                    {
                                        list[i].deduct_amt = Convert.ToDecimal((paydetail.pay_amt * list[i].sale_amt / sumsale_amt).GetValueOrDefault().ToString("f2"));
                                        temppay_amt -= list[i].deduct_amt;
                                    }
                                }
                            }
                            Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, "PDA:ReduceApplyItemSubNosSplitForYsZy", $" 分摊异常状态:Amt:{paydetail.pay_amt}ReduceApplyItemSubNos:{paydetail.ReduceApplyItemSubNos}", "");
                        }
                        else
                        {
                            foreach (var item in apply)
                            {
                                decimal? applysumsale_amt = 0M;
                                var applylist = new List<PosTSalessDetailRequest>();
                                if (req.salesdetail != null)
                                {
                                    foreach (var q in req.salesdetail)
                                    {
                                        // Uses the same whole-value comma match as the other
                                        // overload, so "12" never matches a line whose item_subno
                                        // is "2".
                                        if (("," + item.Item2 + ",").Contains("," + q.item_subno + ","))
                                        {
                                            applysumsale_amt += q.sale_amt;
                                            applylist.Add(q);
                                        }
                                    }
                                }
                                if (applysumsale_amt > 0)
                                {
                                    var temppay_amt = item.Item3;
                                    for (var i = 0; i < applylist.Count; i++)
                                    {
                                        if (i == applylist.Count - 1)
                                        {
                                            applylist[i].deduct_amt = applylist[i].deduct_amt.GetValueOrDefault() + temppay_amt;
                                        }
                                        else
                                        {
                                            var temp = Convert.ToDecimal((item.Item3 * applylist[i].sale_amt / applysumsale_amt).GetValueOrDefault().ToString("f2"));
                                            applylist[i].deduct_amt = applylist[i].deduct_amt.GetValueOrDefault() + temp;
                                            temppay_amt -= temp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
            {
                var paydetail = req.salespaydetail?.FirstOrDefault(x => x.pay_way == "W");
                if (paydetail != null)
                {
                    if (paydetail.pay_amt > 0)
                    {
                        decimal? sumsale_amt = 0M;
                        var list = new List<PosTSalessDetailRequest>();
                        if (req.salesdetail != null)
                        {
                            foreach (var q in req.salesdetail)
                            {
                                if (string.IsNullOrEmpty(paydetail.ReduceApplyItemSubNos) || ("," + paydetail.ReduceApplyItemSubNos + ",").Contains("," + q.item_subno + ","))
                                {
                                    sumsale_amt += q.sale_amt;
                                    list.Add(q);
                                }
                            }
                        }
                        if (sumsale_amt > 0)
                        {
                            var temppay_amt = paydetail.pay_amt;
                            for (var i = 0; i < list.Count; i++)
                            {
                                if (i == list.Count - 1)
                                {
                                    // As in the other overload, the last included line absorbs the
                                    // rounding remainder so the shares add up to pay_amt.
                                    list[i].deduct_amt = temppay_amt;
                                }
                                else
                                {
                                    list[i].deduct_amt = Convert.ToDecimal((paydetail.pay_amt * list[i].sale_amt / sumsale_amt).GetValueOrDefault().ToString("f2"));
                                    temppay_amt -= list[i].deduct_amt;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 运行Erp存储过程公共方法 </summary>
        public ReturnModel<DataSet> RunErpProcedureCommonFunc(RunErpProcedureCommonFuncReq req, bool isWcfDuplex = false)
        {
            // Gets a CyravanBI from ObjectFactoryHelper with this instance's log channel, passes
            // isWcfDuplex through, and returns its result unchanged.
            return ObjectFactoryHelper<CyravanBI>.GetInstrance(_sysLogChannel).RunErpProcedureCommonFunc(req, isWcfDuplex);
        }
    }
}
