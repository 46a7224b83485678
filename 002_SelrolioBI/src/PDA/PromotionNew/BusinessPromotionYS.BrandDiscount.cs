/*
 * Chooses at most one brand-discount ("BD") promotion for the current item and branch and passes
 * it to BrandDiscountPriceHandle. Candidates are promotions for the item's brand in this branch
 * that pass Timeslot and WorkingDay. With a member card, card-type rules matched through
 * SpecDetailBakList come first. Without one, "20" rules come first. Otherwise the general
 * "00"/"01" rules apply. The highest sn wins, and "11" or "01" rules give way to any item-level
 * "AA"/"AB" promotion on the item's subno.
 */
using Selrolio.DI;
using Selrolio.Model.Erp;
using Quartz;
using System;
using System.Linq;
using System.Reflection;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        #region MyRegion

        /// <summary>
        /// 判断是否品牌折扣
        /// </summary>
        private void BrandDiscountPrice(string BranchNo)
        {
            try
            {
                // BranchNo must match an entry here, because the filters below read
                // branch.branch_id without a null check, so an unknown branch ends in the catch
                // block.
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();

                // Brand rules keep the brand in item_id, so they are matched against
                // ThisItem.item_brand rather than the item's own identifier.
                var promotionlist = PromotionList
                     ?.Where(a =>
                                a.price_type == "BD" &&
                                a.item_id == ThisItem?.item_brand &&
                                a.branch_id == branch.branch_id &&
                                Timeslot(a.Instart_date, a.Inend_date)
                     )
                     .ToList();

                promotionlist = WorkingDay(promotionlist);

                if (promotionlist != null && promotionlist.Count > 0)
                {
                    // The member path returns as soon as a card-type rule survives the spec check,
                    // even if nothing ends up applied. If no "10"/"11" rule or no spec match
                    // exists, control drops to the general rules below.
                    if (VipInfo != null)
                    {
                        //VIP促销处理
                        var vip_prom = promotionlist.Where(a => a.other_flag == "10" || a.other_flag == "11").ToList();

                        if (vip_prom != null && vip_prom.Count > 0)
                        {
                            //获取促销单号
                            var prom = vip_prom.Select(b => b.voucher_no).ToList();
                            //获取规格表单号
                            var spec = SpecDetailBakList
                                .Where(a => prom.Contains(a.sheet_no))
                                ?.Where(b => b.vip_flag == "1" && b.item_id == VipInfo.card_type)
                                ?.Select(c => c.sheet_no)
                                ?.ToList();

                            // spec holds the voucher numbers whose spec rows carry vip_flag "1"
                            // for this member's card_type, so only those member rules count.
                            if (spec != null && spec.Count > 0)
                            {
                                vip_prom = vip_prom
                                    .Where(b => spec.Contains(b.voucher_no))
                                    ?.ToList();

                                // The highest sn wins, and on equal sn the first in list order is
                                // taken. Example: a "10" rule with sn 3 and an "11" rule with sn 5
                                // give m = the sn 5 rule, so the item-level check below decides.
                                var m = vip_prom
                                    ?.Where(a => a.sn == vip_prom.Max(b => b.sn))    //获取一个最大的sn
                                    ?.FirstOrDefault();

                                if (m != null)
                                {
                                    // Flag "10" applies unconditionally, while "11" applies only
                                    // when the item has no active AA or AB price.
                                    if (m.other_flag != "11")
                                    {
                                        BrandDiscountPriceHandle(m);
                                    }
                                    else if (m.other_flag == "11")
                                    {
                                        //防止品牌折扣误判
                                        var promotionlist1 = PromotionList
                                                         ?.Where(a =>
                                                                    (
                                                                        a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now ||
                                                                        a.price_type == "AB"
                                                                    ) &&
                                                                    a.item_subno == ThisItem?.item_subno &&
                                                                    a.branch_id == branch.branch_id
                                                         )
                                                          ?.ToList();


                                        promotionlist1 = WorkingDay(promotionlist1);
                                        // If promotionlist1 is empty, Where never evaluates Max,
                                        // so ret_item is null and the brand discount goes ahead.
                                        var ret_item = promotionlist1
                                                          .Where(a => a.sn == promotionlist1
                                                          .Max(b => b.sn))
                                                          ?.FirstOrDefault();

                                        if (ret_item == null)
                                        {
                                            //处理品牌折扣
                                            BrandDiscountPriceHandle(m);
                                        }

                                    }

                                }
                                // Returning here skips the general rules even when the "11" rule
                                // was suppressed by an item-level price.
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Without a member card, "20" rules take precedence over the general ones,
                        // and finding any ends the method.
                        var wrong_vip_prom = promotionlist.Where(a => a.other_flag == "20").ToList();   //错误VIP单
                        if (wrong_vip_prom != null && wrong_vip_prom.Count > 0)
                        {
                            var p = wrong_vip_prom.Where(a => a.sn == wrong_vip_prom.Max(b => b.sn)).FirstOrDefault();
                            if (p != null)
                                BrandDiscountPriceHandle(p);
                            return;
                        }
                    }

                    //非VIP处理
                    var all_prom = promotionlist
                         ?.Where(a => a.other_flag == "00" || a.other_flag == "01")
                         ?.ToList();

                    if (all_prom != null && all_prom.Count > 0)
                    {
                        // Uses the same highest-sn, first-on-tie selection as the member path.
                        var n = all_prom.Where(a => a.sn == all_prom.Max(b => b.sn)).FirstOrDefault();

                        if (n != null)
                        {
                            // "00" applies directly, while "01" mirrors "11" and yields to an
                            // active AA or AB price for the same item_subno in this branch.
                            if (n.other_flag != "01")
                            {
                                //处理品牌折扣
                                BrandDiscountPriceHandle(n);
                            }
                            else if (n.other_flag == "01")
                            {
                                //防止品牌折扣误判
                                var promotionlist1 = PromotionList
                                                 ?.Where(a =>
                                                            (
                                                                a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now ||
                                                                a.price_type == "AB"
                                                            ) &&
                                                                a.item_subno == ThisItem?.item_subno &&
                                                                a.branch_id == branch.branch_id)
                                                  ?.ToList();


                                promotionlist1 = WorkingDay(promotionlist1);

                                var ret_item = promotionlist1
                                                  .Where(a => a.sn == promotionlist1
                                                  .Max(b => b.sn))
                                                  ?.FirstOrDefault();

                                if (ret_item == null)
                                {
                                    //处理品牌折扣
                                    BrandDiscountPriceHandle(n);
                                }

                            }

                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Rethrows with the method name joined directly to the original message, without
                // attaching the inner exception or its stack trace.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }

        #endregion
    }
}
