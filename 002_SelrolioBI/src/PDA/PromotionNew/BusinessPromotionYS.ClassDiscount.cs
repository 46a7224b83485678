/*
 * Picks at most one category-level ("BC") store promotion for the current item and branch, and
 * applies it through ClassDiscountPriceHandle. Candidates are narrowed by branch, the item's class
 * id, Timeslot and WorkingDay, then split by other_flag. Members see only "10"/"11" sheets whose
 * spec rows match their card type. Non-members see "20" sheets first. Both can fall back to
 * "00"/"01" sheets. Within a group the highest sn wins, and the gift-type flags "11" and "01"
 * apply only when no live AA or AB promotion exists for the item's subno at the same branch.
 */
using Selrolio.Model.Erp;
using Selrolio.Model.Sys;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        private void ClassDiscountPrice(string BranchNo)//门店促销
        {
            try
            {
                // The branch is looked up by number, and its branch_id, not BranchNo itself, is
                // what the promotion rows are matched on below.
                var branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();
                // The item_id of a BC row is compared with the item's class id, so this matches
                // category promotions rather than the item itself.
                List<PromotionDetail> promotionlist = this.PromotionList?.Where(a => a.price_type == "BC" && a.item_id== this.ThisItem?.item_clsid && a.branch_id == branch.branch_id && Timeslot(a.Instart_date,a.Inend_date)).ToList();//检索门店促销          
                promotionlist = WorkingDay(promotionlist);//再根据工作日检索促销活动
                if (promotionlist != null && promotionlist.Count > 0)//再次筛选出该商品对应的促销活动
                {
                    if (this.VipInfo != null)//有会员
                    {
                        List<PromotionDetail> vip_prom = promotionlist.Where(a => a.other_flag == "10" || a.other_flag == "11").ToList();//筛选出会员促销
                        if (vip_prom != null && vip_prom.Count > 0)
                        {
                            List<string> prom = vip_prom.Select(b => b.voucher_no).ToList();
                            // Spec rows with vip_flag "1" act as a card-type filter: a member
                            // sheet survives only if one of its spec rows carries the member's
                            // card_type in item_id.
                            var spec = this.SpecDetailBakList.Where(a => prom.Contains(a.sheet_no)).Where(b => b.vip_flag == "1" && b.item_id == this.VipInfo.card_type).Select(c => c.sheet_no).ToList();
                            // If no sheet matches the card type, this block is skipped and the
                            // code falls through to the "00"/"01" promotions below.
                            if (spec != null && spec.Count > 0)//再筛选符合会员卡级别的数据报
                            {
                                vip_prom = vip_prom.Where(b => spec.Contains(b.voucher_no)).ToList();
                                // The highest sn wins; for example, sheets with sn 5 and 8 leave
                                // the one with 8, and on a tie the first in list order is taken.
                                var m = vip_prom?.Where(a => a.sn == vip_prom.Max(b => b.sn)).FirstOrDefault();//多张符合条件的会员促销单，取最大单号
                                if (m != null)//存在会员促销
                                {
                                    if (m.other_flag != "11")//不是会员赠送优惠，具有最高优先级
                                    {
                                        this.ClassDiscountPriceHandle(m);//处理门店会员促销信息
                                    }
                                    else//是会员赠送优惠
                                    {
                                        // AA rows count only while the current time lies between
                                        // outstart_date and outend_date, while AB rows count
                                        // regardless of those dates.
                                        List<PromotionDetail> promotionlist2 = this.PromotionList?.Where(a => ((a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now || a.price_type == "AB") && a.item_subno == this.ThisItem?.item_subno) && a.branch_id == branch.branch_id).ToList();//存在针对该商品的线上线下促销              
                                        promotionlist2 = WorkingDay(promotionlist2);//再根据工作日检索促销活动                          
                                        PromotionDetail p = promotionlist2.Where(a => a.sn == promotionlist2.Max(b => b.sn)).FirstOrDefault();
                                        // When such an AA/AB row exists, nothing is applied here
                                        // and the gift-type member sheet is dropped.
                                        if (p == null)//不存在只能赠送商品的线上线下促销
                                        {
                                            this.ClassDiscountPriceHandle(m);//依旧处理会员促销信息
                                        }
                                    }
                                }
                                // Returning after any card-type match, even when nothing was
                                // applied, keeps the non-member promotions from applying to a
                                // matching member.
                                return;
                            }
                        }
                    }
                    else//没有会员
                    {
                        var wrong_vip_prom = promotionlist.Where(a => a.other_flag == "20").ToList();//筛选出错误会员促销
                        if (wrong_vip_prom != null && wrong_vip_prom.Count > 0)
                        {
                            PromotionDetail pp = wrong_vip_prom.Where(a => a.sn == wrong_vip_prom.Max(b => b.sn)).FirstOrDefault();//多张符合条件的会员促销单，取最大单号
                            if (pp != null)//存在会员促销
                            {
                                ClassDiscountPriceHandle(pp);//依旧处理会员促销信息
                            }
                            // Any "20" sheet ends the search for a non-member, so the "00"/"01"
                            // sheets are never considered in that case.
                            return;
                        }
                    }

                    var all_prom = promotionlist.Where(a => a.other_flag == "00" || a.other_flag == "01").ToList();//筛选出非会员促销
                    if (all_prom != null && all_prom.Count > 0)
                    {
                        PromotionDetail p = all_prom.Where(a => a.sn == all_prom.Max(b => b.sn)).FirstOrDefault();//多张符合条件的非会员促销单，取最大单号
                        if (p != null)//存在非会员促销
                        {
                            if (p.other_flag != "01")//不是会员赠送优惠，具有最高优先级
                            {
                                this.ClassDiscountPriceHandle(p);//处理门店非会员促销信息
                            }
                            else if (p.other_flag == "01")//存在会员赠送优惠，寻找匹配优惠
                            {
                                // This is the same AA/AB check as in the member path; the "01"
                                // sheet applies only when it finds nothing.
                                List<PromotionDetail> promotionlist2 = this.PromotionList?.Where(a => ((a.price_type == "AA" && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now || a.price_type == "AB") && a.item_subno == this.ThisItem?.item_subno) && a.branch_id == branch.branch_id).ToList();//存在针对该商品的线上线下促销              
                                promotionlist2 = WorkingDay(promotionlist2);//再根据工作日检索促销活动                          
                                PromotionDetail pp = promotionlist2.Where(a => a.sn == promotionlist2.Max(b => b.sn)).FirstOrDefault();
                                if (pp == null)//不存在只能赠送商品的线上线下促销
                                {
                                    this.ClassDiscountPriceHandle(p);//依旧处理非会员促销信息
                                }

                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The caught exception is replaced by a new one whose message is the method name
                // followed directly by the inner message.
                throw new Exception("方法：" + MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }


    }

}
