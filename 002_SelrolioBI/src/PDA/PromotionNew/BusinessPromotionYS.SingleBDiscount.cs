/*
 * Applies single-item "BF" discount promotions for one branch to a sale's item list, changing the
 * items in place. SingleBDiscount keeps the branch's active "BF" promotion details and splits them
 * by other_flag codes into a member list and a non-member list. Each list holds every detail of
 * the voucher whose detail has the highest sn. It passes both lists to SingleBDiscountHandleList.
 * That method either applies the best reachable Full_amt tier of the non-member voucher to items
 * that have no spec_flag yet, or hands the member list to SingleBDiscountHandle. The caller always
 * gets a list back: the processed list, or the input when nothing was chosen.
 */
using Selrolio.Model.Erp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        #region 降屏单品折扣
        /// <summary>
        /// 降屏单品折扣
        /// </summary>
        /// <param name="BranchNo">门店编码</param>
        /// <param name="DiscountItemlist">商品折扣</param>
        /// <returns></returns>
        private List<Item> SingleBDiscount(string BranchNo, List<Item> DiscountItemlist)
        {
            // Any failure, including nulls in the shared lists, is rethrown as a plain Exception
            // whose message starts with this method's name.
            try
            {
                #region
                // The branch is looked up by its number, and its branch_id then becomes the filter
                // key for promotion details.
                ThisBranchInfo getBranch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo)?.FirstOrDefault();

                // Keeps details of type BF for this branch whose start and end dates pass
                // Timeslot; the result is then replaced by whatever WorkingDay returns for it.
                List<PromotionDetail> pdList = PromotionList?.Where(
                a => a.price_type == "BF"
                 && a.branch_id == getBranch.branch_id
                 && Timeslot(a.Instart_date, a.Inend_date)
                 ).ToList();//获取单品折扣

                pdList = WorkingDay(pdList);//工作日处理

                List<Item> newlist = new List<Item>();

                if (pdList != null && pdList.Count > 0)
                {
                    #region DiscountItemlist 剔除满减和会员活动
                    // Items that already carry a spec_flag were taken by another promotion, so
                    // only untagged items count toward Full_amt thresholds. These are the same
                    // objects as in DiscountItemlist, not copies.
                    List<Item> DiscountList = DiscountItemlist.Where(a => string.IsNullOrWhiteSpace(a.spec_flag)).ToList();//剔除满减或会员活动的商品
                    #endregion

                    // With a member present, only flags 10 and 11 are considered here; without
                    // one, only flags 20 and 21. Flags 00 and 01 are tried afterward in either
                    // case.
                    if (VipInfo != null)
                    {
                        #region 单品会员活动相关信息0
                        List<PromotionDetail> vippddlist = pdList.Where(a => a.other_flag == "10" || a.other_flag == "11")?.ToList();
                        if (vippddlist != null && vippddlist.Count > 0)
                        {
                            List<string> vipprom = vippddlist.ConvertAll(b => b.voucher_no);
                            // Keeps the vouchers whose backup spec detail has vip_flag 1 and
                            // matches this member's card_type. If none match, nothing is applied
                            // here and the 00/01 block below gets its chance.
                            List<string> viproomnomber = SpecDetailBakList.Where(a => vipprom.Contains(a.sheet_no))?.Where(b => b.vip_flag == "1" & b.item_id == VipInfo.card_type)?.ToList().ConvertAll(c => c.sheet_no);
                            if (viproomnomber != null && viproomnomber.Count > 0)
                            {
                                vippddlist = vippddlist.Where(b => viproomnomber.Contains(b.voucher_no)).ToList();//加上会员等级区分的活动

                                List<PromotionDetail> yesvippromotionlist = new List<PromotionDetail>();//会员
                                             
                                List<PromotionDetail> novippromotionlist = new List<PromotionDetail>();//非会员


                                // This filter repeats the one above, so the non-member pick can
                                // land on a flag 11 voucher, the same one later chosen as the
                                // member voucher.
                                List<PromotionDetail> noprom = vippddlist.Where(a => a.other_flag == "10" || a.other_flag == "11")?.ToList();
                                if (noprom != null && noprom.Count > 0)
                                {
                                    // The detail with the highest sn wins, and every detail
                                    // sharing its voucher_no is taken, since one voucher can hold
                                    // several Full_amt tiers. Example: sn 3 on voucher A and sn 7
                                    // on voucher B gives all details of B.
                                    var nopromotion = vippddlist?.Where(a => a.sn ==
                                    noprom.Max(b => b.sn))?.FirstOrDefault();//获取非会员活动
                                    if (nopromotion != null)
                                    {
                                        novippromotionlist = vippddlist.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                    }
                                }

                                // Only flag 11 details are candidates for the member voucher.
                                List<PromotionDetail> yesprom = vippddlist.Where(a => a.other_flag == "11")?.ToList();
                                if (yesprom != null && yesprom.Count > 0)
                                {
                                    var nopromotion = vippddlist?.Where(a => a.sn ==
                                    yesprom.Max(b => b.sn))?.FirstOrDefault();//获取会员活动
                                    if (nopromotion != null)
                                    {
                                        yesvippromotionlist = vippddlist.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                    }
                                }
                                newlist = SingleBDiscountHandleList(yesvippromotionlist, novippromotionlist, DiscountList, DiscountItemlist);//单品计算
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region 单品活动相关信息2
                        List<PromotionDetail> noyesvipdd = pdList.Where(a => a.other_flag == "20" || a.other_flag == "21")?.ToList();
                        if (noyesvipdd != null && noyesvipdd.Count > 0)
                        {
                            List<PromotionDetail> yesvippromotionlist = new List<PromotionDetail>();//仅会员

                            List<PromotionDetail> novippromotionlist = new List<PromotionDetail>();//仅非会员


                            // Flag 20 supplies the non-member voucher and flag 21 the member
                            // voucher, each again picked by highest sn.
                            List<PromotionDetail> noprom = noyesvipdd.Where(a => a.other_flag == "20")?.ToList();
                            if (noprom != null && noprom.Count > 0)
                            {
                                var nopromotion = noyesvipdd?.Where(a => a.sn ==
                                noprom.Max(b => b.sn))?.FirstOrDefault();//获取非会员活动
                                if (nopromotion != null)
                                {
                                    novippromotionlist = noyesvipdd.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                }
                            }

                            List<PromotionDetail> yesprom = noyesvipdd.Where(a => a.other_flag == "21")?.ToList();
                            if (yesprom != null && yesprom.Count > 0)
                            {
                                var nopromotion = noyesvipdd?.Where(a => a.sn ==
                                yesprom.Max(b => b.sn))?.FirstOrDefault();//获取会员活动
                                if (nopromotion != null)
                                {
                                    yesvippromotionlist = noyesvipdd.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                }
                            }
                            newlist = SingleBDiscountHandleList(yesvippromotionlist, novippromotionlist, DiscountList, DiscountItemlist);//单品计算

                        }
                        #endregion
                    }

                    // SingleBDiscountHandleList returns the item list itself. So newlist is empty
                    // here only when no flagged details led to that call, or when the input had no
                    // items; in that case the 00/01 promotions are used.
                    if (newlist == null || newlist.Count == 0)
                    {
                        #region 单品活动相关信息3
                        List<PromotionDetail> promdd = pdList.Where(a => a.other_flag == "00" || a.other_flag == "01")?.ToList();
                        if (promdd != null && promdd.Count > 0)
                        {

                            List<PromotionDetail> noyesvippromotionlist = new List<PromotionDetail>();//仅非会员

                            List<PromotionDetail> yesnovippromotionlist = new List<PromotionDetail>();//仅会员


                            // Either flag 00 or flag 01 can win the non-member slot, while only
                            // flag 01 can win the member slot.
                            List<PromotionDetail> noprom = promdd.Where(a => a.other_flag == "00" || a.other_flag == "01")?.ToList();//非会员（普通不可叠加）
                            if (noprom != null && noprom.Count > 0)
                            {
                                var nopromotion = promdd?.Where(a => a.sn ==
                                noprom.Max(b => b.sn))?.FirstOrDefault();//获取非会员活动
                                if (nopromotion != null)
                                {
                                    noyesvippromotionlist = promdd.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                }
                            }

                            List<PromotionDetail> yesprom = promdd.Where(a => a.other_flag == "01")?.ToList();//会员（普通可叠加）
                            if (yesprom != null && yesprom.Count > 0)
                            {
                                var nopromotion = promdd?.Where(a => a.sn ==
                                yesprom.Max(b => b.sn))?.FirstOrDefault();//获取会员活动
                                if (nopromotion != null)
                                {
                                    yesnovippromotionlist = promdd.Where(b => b.voucher_no == nopromotion.voucher_no).ToList();
                                }
                            }
                            newlist = SingleBDiscountHandleList(yesnovippromotionlist, noyesvippromotionlist, DiscountList, DiscountItemlist);//单品计算
                        }
                        #endregion
                    }


                }
                #endregion

                // When no promotion was processed, callers get the untouched input back.
                if (newlist == null || newlist.Count == 0)
                {
                    newlist = DiscountItemlist;
                }
                return newlist;
            }
            catch (Exception ex)
            {
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }

        }

        /// <summary>
        /// Chooses between the member and non-member vouchers and applies one of them. When both
        /// exist, the non-member voucher is used only if its lowest-threshold detail has a higher
        /// sn than the first member detail and the untagged subtotal reaches that threshold;
        /// otherwise the member list goes to SingleBDiscountHandle. Items in Itemlist are changed
        /// in place and the same list is returned.
        /// </summary>
        private List<Item> SingleBDiscountHandleList(List<PromotionDetail> yesvippromotionlist, List<PromotionDetail> novippromotionlist, List<Item> specitem, List<Item> Itemlist)
        {
            if (yesvippromotionlist != null && yesvippromotionlist.Count > 0 && novippromotionlist != null && novippromotionlist.Count > 0)
            {
                // The lowest Full_amt is the entry threshold: if the total does not reach it, no
                // tier can apply.
                var nopromotion = novippromotionlist.OrderBy(a => a.Full_amt).FirstOrDefault();
                if (nopromotion.sn > yesvippromotionlist.FirstOrDefault().sn)
                {
                    if (specitem.Sum(b => b.subtotal) >= nopromotion.Full_amt)
                    {
                        var shouldpay = specitem.Sum(b => b.subtotal);
                        // Tiers are tried from the highest threshold down, and the loop stops at
                        // the first one met, so only the best reachable tier is applied. Example:
                        // with tiers 100 and 200, a total of 250 applies the 200 tier and a total
                        // of 150 applies the 100 tier.
                        foreach (var item in novippromotionlist.OrderByDescending(a => a.Full_amt).ToList())
                        {
                            if (shouldpay >= item.Full_amt)
                            {
                                foreach (var it in Itemlist)
                                {
                                    // Only items that were untagged before this call are
                                    // discounted. Setting spec_flag afterwards marks them, so
                                    // other promotions skip them.
                                    if (string.IsNullOrWhiteSpace(it.spec_flag))
                                    {
                                        it.sale_price = DiscountHandle(item.discount_type, item.discount, it.sale_price);
                                        // The subtotal is recomputed from quantity times the new
                                        // price, formatted to two decimals and parsed back.
                                        it.subtotal = Convert.ToDecimal((it.sale_qty * it.sale_price).ToString("f2"));
                                        it.spec_flag = item.price_type;
                                        it.spec_flowid = item.flow_id;
                                        // For items with res set, res_amt follows the discounted
                                        // subtotal.
                                        if (it.res)
                                        {
                                            it.res_amt = it.subtotal;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        // Returning here skips the member path once a non-member tier was applied.
                        return Itemlist;
                    }
                }
                // Reached when the sn check fails or the total is below the lowest tier.
                return SingleBDiscountHandle(yesvippromotionlist, Itemlist);
            }
            else
            {
                if (yesvippromotionlist != null && yesvippromotionlist.Count > 0)
                {
                    return SingleBDiscountHandle(yesvippromotionlist, Itemlist);
                }
                if (novippromotionlist != null && novippromotionlist.Count > 0)
                {
                    // With only a non-member voucher there is no sn check, and a total below every
                    // tier leaves the items unchanged. Example: with tiers 100 and 200, a total of
                    // 80 discounts nothing.
                    var shouldpay = specitem.Sum(b => b.subtotal);
                    foreach (var item in novippromotionlist.OrderByDescending(a => a.Full_amt).ToList())
                    {
                        if (shouldpay >= item.Full_amt)
                        {
                            foreach (var it in Itemlist)
                            {
                                if (string.IsNullOrWhiteSpace(it.spec_flag))
                                {
                                    it.sale_price = DiscountHandle(item.discount_type, item.discount, it.sale_price);
                                    it.subtotal = Convert.ToDecimal((it.sale_qty * it.sale_price).ToString("f2"));
                                    it.spec_flag = item.price_type;
                                    it.spec_flowid = item.flow_id;
                                    if (it.res)
                                    {
                                        it.res_amt = it.subtotal;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            // Also reached when both lists are empty, and the items are then returned untouched.
            return Itemlist;
        }
        #endregion
    }
}
