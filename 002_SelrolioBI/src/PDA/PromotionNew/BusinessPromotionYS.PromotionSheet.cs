/*
 * Chooses store FA promotion sheets and applies one of them to a scanned item.
 * GetPromotionDetailSheets and IsItemInMngFAPluSheets both narrow the caller's list to FA sheets
 * of the branch matched by BranchNo whose time window passes PromoDataCore.Timeslot. The first
 * returns the head rows that have no branch-level record, and the second returns the branch
 * promotion rows of the vouchers holding a given item. FilterItemFirstPromotionDetail picks one
 * promotion for the item, consults system parameters and writes the chosen detail and prices onto
 * it. DistributeSheetPromotion then appends the matching sheets to the item's PromotionSheetNoObj.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Consts;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 促销业务处理类
    /// </summary>
    public partial class BusinessPromotionYS
    {
        #region 批量促销获取相关促销单
        /// <summary>
        /// 返回当前营业时间内的促销单
        /// </summary>
        /// <param name="nowdate"></param>
        /// <param name="sheetObj"></param>
        /// <param name="BranchNo"></param>
        /// <param name="SaleType">销售类型</param>
        /// <param name="VipType">会员类型</param>
        /// <param name="SaleTime">销售时间</param>
        /// <param name="SaleWay">销售方式</param>
        /// <returns></returns>
        public static List<PromotionDetail> GetPromotionDetailSheets(SysLogChannel sysLogChannel,DateTime nowdate, List<PromotionDetail> sheetObj, string BranchNo, string SaleType, string VipType, DateTime SaleTime, string SaleWay)
        {
            // Result list. It stays empty when sheetObj is null or no sheet survives the filters,
            // so callers get an empty list rather than null.
            List<PromotionDetail> ListPromoSheet = new List<PromotionDetail>();
            try
            {
                SaleOrderDI _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
                // Branch record whose branch_no equals BranchNo; its branch_id is the value the
                // sheet filter compares against.
                ThisBranchInfo branch = _saleOrderDI.GetBranchInfoObj().Find(a => a.branch_no == BranchNo);
                PromoDataCore core = new PromoDataCore(sysLogChannel);

                // Only sheets with price_type "FA", the branch's branch_id and a window accepted
                // by core.Timeslot(Instart_date, Inend_date) go on. A null sheetObj skips all of
                // this.
                if (sheetObj != null)
                {
                    //判断促销时间有效性
                    var objsheet = sheetObj.Where(a => a.price_type == "FA" && a.branch_id == branch.branch_id && core.Timeslot(a.Instart_date, a.Inend_date)).ToList();

                    //进行排重
                    if (objsheet != null && objsheet.Any())
                    {
                        // A voucher can repeat in objsheet. The lookup below skips a voucher
                        // already in the result, but a voucher that was turned away earlier is
                        // queried again, because it never entered the list.
                        for (int j = 0; j < objsheet.Count; j++)
                        {
                            //排除特价，只做FA
                            if (ListPromoSheet.Where(a => a.voucher_no == objsheet[j].voucher_no).FirstOrDefault() == null)
                            {
                                var tempPromotionDetail =
                                    _saleOrderDI.GetPromotionDetail(userType.FA, objsheet[j].voucher_no).FirstOrDefault();
                                // A row from GetBranchPromotion for this branch and voucher blocks
                                // the voucher, since the check below requires it to be absent.
                                var tempPromotionDetailReJecTed =
                                    _saleOrderDI.GetBranchPromotion(branch.branch_id, userType.FA, objsheet[j].voucher_no)
                                                .FirstOrDefault();


                                // The spec detail is looked up only when the head row exists,
                                // keyed by that row's price_type and voucher_no. Its branch-level
                                // counterpart is looked up only when the spec row exists, keyed by
                                // the spec row's own branch_id.
                                var tempPromotionSpecDetail = tempPromotionDetail == null ? null : _saleOrderDI.GetPromotionSpecDetail(
                                                                     tempPromotionDetail.price_type,
                                                                     tempPromotionDetail.voucher_no).FirstOrDefault();
                                var tempPromotionSpecDetailReJecTed = tempPromotionSpecDetail == null ? null :
                                    _saleOrderDI.GetBranchPromotionSpecDetail(
                                        tempPromotionSpecDetail.branch_id, tempPromotionSpecDetail.price_type,
                                        tempPromotionSpecDetail.voucher_no).FirstOrDefault();

                                // A voucher is added only when both the head row and the spec row
                                // exist and neither branch-level row does. For example, a voucher
                                // with a head row but no spec row is dropped.
                                if (tempPromotionDetail != null && tempPromotionSpecDetail != null)
                                {
                                    if (tempPromotionDetailReJecTed == null && tempPromotionSpecDetailReJecTed == null)
                                    {
                                        ListPromoSheet.Add(tempPromotionDetail);
                                    }
                                }



                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the DI calls, is logged under the method name
                // with its message and stack trace and then rethrown to the caller.
                SysLogHelper.Error(sysLogChannel, "GetPromotionDetailSheets", ex.Message + ex.StackTrace, "");
                throw ex;
            }
            return ListPromoSheet;
        }
        #endregion

        #region 判定商品是否属于促销
        /// <summary>
        /// 判定是否属于FA,FA判定是否该商品存在于门店促销
        /// 联表 
        /// 根据 价格 起止时间 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sheetObj"></param>
        /// <param name="BranchNo"></param>
        /// <param name="SaleType">销售类型</param>
        /// <param name="VipType">会员类型</param>
        /// <param name="SaleTime">销售时间</param>
        /// <param name="SaleWay">销售方式</param>
        /// <returns></returns>
        public static List<PromotionDetail> IsItemInMngFAPluSheets(SysLogChannel sysLogChannel, Item item, List<PromotionDetail> sheetObj, string BranchNo, string SaleType, string VipType, DateTime SaleTime, string SaleWay)
        {
            try
            {
                SaleOrderDI _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
                ThisBranchInfo branch = _saleOrderDI.GetBranchInfoObj().Find(a => a.branch_no == BranchNo);
                PromoDataCore core = new PromoDataCore(sysLogChannel);
                // Builds an SQL-style IN list of the voucher numbers that contain the item.
                string String_voucher_no = "";

                if (sheetObj != null)
                {
                    //判断促销时间有效性
                    var objsheet = sheetObj.Where(a => a.price_type == "FA" && a.branch_id == branch.branch_id && core.Timeslot(a.Instart_date, a.Inend_date)).ToList();

                    //进行排重后
                    if (objsheet != null && objsheet.Any())
                    {
                        // Runs one existence query per filtered sheet; count is the number of FA
                        // rows for this voucher and item.item_subno.
                        for (int j = 0; j < objsheet.Count; j++)
                        {
                            //排除特价，只做FA
                            int count = _saleOrderDI.GetItemForSingleSaleSheetIsExist(objsheet[j].voucher_no,
                                                                                   item.item_subno,
                                                                                   userType.FA);

                            if (count > 0)
                            {
                                // Each voucher is wrapped in single quotes, with embedded quotes
                                // doubled, and followed by a comma. A null voucher_no becomes ''
                                // and a duplicate voucher appears twice.
                                String_voucher_no += "'" + (objsheet[j].voucher_no ?? "").Replace("'", "''") + "',";
                            }
                        }


                        if (!String.IsNullOrEmpty(String_voucher_no))
                        {


                            // Drops the trailing comma and adds parentheses, so vouchers A1 and
                            // B'2 give ('A1','B''2').
                            String_voucher_no = "(" + String_voucher_no.Substring(0, String_voucher_no.Length - 1) + ")";

                            // Returns the branch promotion rows for the item across those
                            // vouchers, passing SaleType and VipType on to the DI query.
                            return _saleOrderDI.GetBranchPromotion(item, branch.branch_id,
                                userType.FA, String_voucher_no, SaleType, VipType);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(sysLogChannel, "IsItemInMngFAPluSheets", ex.Message + ex.StackTrace, "");
                throw ex;
            }

            // Returns null, not an empty list, when sheetObj is null, no sheet passes the filter,
            // or the item is in none of the vouchers.
            return null;
        }
        #endregion

        #region 处理商品的促销明细信息 BitItemInfoEx1  FilterItemFirstPromotionDetail

        /// <summary>
        /// 进行优先FT过滤，只会匹配第一个促销
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sheetObj"></param>
        /// <returns></returns>
        public static BitItemInfoEx1 FilterItemFirstPromotionDetail(SysLogChannel sysLogChannel, BitItemInfoEx1 item, List<PromotionDetail> sheetObj)
        {
            // Every exit path returns the same item instance. When no promotion applies,
            // PromotionDetail1 and ListSpecDetailBak are cleared.
            if (sheetObj != null && sheetObj.Any())
            {
                //调整优先顺序


                var thisFAPromotionList = sheetObj.OrderBy(s => s.sdefine4).ToList();
                SaleOrderDI _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

                // limit_flag is read from the first candidate after ordering by sdefine4, before
                // any filtering. The whole-store case ("1") applies the same condition and
                // ordering as the other branch.
                if (thisFAPromotionList[0].limit_flag == "1")
                {
                    //如果是全场
                    thisFAPromotionList = thisFAPromotionList.Where(a => (a.sa_qty
+ ((item.Qty * item.ConvertFactor)) >= a.sa_qty_need || a.sa_qty == 1 || (a.sa_amt + ((item.Qty * item.ConvertFactor * item.ItemPrice)) >= a.sa_amt_need)) && ((item.Qty * item.ConvertFactor) <= a.qty_need || a.qty_need == 0) && ((item.Qty * item.ConvertFactor * item.ItemPrice) <= a.amt_need || (item.Qty * item.ConvertFactor * item.ItemPrice) <= a.disc_start_amt || a.amt_need == 0))
                        .OrderBy(s => s.exc_order).ThenBy(s => s.sdefine4).ToList();

                }
                else
                {

                    // A candidate is kept when three conditions hold. First, the line quantity
                    // (Qty × ConvertFactor) added to sa_qty reaches sa_qty_need, or the line
                    // amount (quantity × ItemPrice) added to sa_amt reaches sa_amt_need, or sa_qty
                    // is 1. Second, the quantity is within qty_need, where 0 means no cap. Third,
                    // the amount is within amt_need or disc_start_amt, or amt_need is 0. For
                    // example, Qty 2, factor 1, price 5, sa_qty 0, sa_qty_need 3, sa_amt 0 and
                    // sa_amt_need 20 fail, because 2 < 3 and 10 < 20. Survivors are ordered by
                    // exc_order, then sdefine4.
                    thisFAPromotionList = thisFAPromotionList.Where(a => (a.sa_qty + ((item.Qty * item.ConvertFactor)) >= a.sa_qty_need || a.sa_qty == 1 || (a.sa_amt + ((item.Qty * item.ConvertFactor * item.ItemPrice)) >= a.sa_amt_need))
                        && ((item.Qty * item.ConvertFactor) <= a.qty_need || a.qty_need == 0)
                        && ((item.Qty * item.ConvertFactor * item.ItemPrice) <= a.amt_need || (item.Qty * item.ConvertFactor * item.ItemPrice) <= a.disc_start_amt || a.amt_need == 0))
                        .OrderBy(s => s.exc_order).ThenBy(s => s.sdefine4).ToList();
                }

                // From here on only the first survivor, with the lowest exc_order and then
                // sdefine4, is used.
                if (thisFAPromotionList.Any())
                {
                    //过滤完成后 在当前允许应用的促销里 获取商品，以及促销关系，

                    var promotionDetailItem = _saleOrderDI.GetSheetSpecItemBak(thisFAPromotionList[0].price_type, thisFAPromotionList[0].voucher_no, thisFAPromotionList[0].branch_no, item.item_subno).FirstOrDefault();


                    // If no sheet item row exists for that promotion and item, the item is left
                    // without a promotion.
                    if (promotionDetailItem != null)
                    {

                        string itemqueryspec = "";
                        string itemallowspec = "";
                        string ispricereject = "";

                        // If reading the parameter throws, it falls back to "0". A parameter that
                        // is simply absent yields null instead, which matches neither "1" nor "0"
                        // below.
                        try
                        {
                            //itemqueryspec
                            itemqueryspec = _saleOrderDI.GetSysParam().Where(s => s.param_code == "ITEMQUERYSPEC")
                                .Select(s => s.param_value).ToList().FirstOrDefault();
                        }
                        catch
                        {
                            itemqueryspec = "0";
                        }


                        try
                        {
                            //itemallowspec
                            itemallowspec = _saleOrderDI.GetSysParam().Where(s => s.param_code == "ITEMALLOWSPEC")
                                .Select(s => s.param_value).ToList().FirstOrDefault();
                        }
                        catch
                        {
                            itemallowspec = "0";
                        }


                        // The restriction message applies only when the returned row is for a
                        // different item, ITEMQUERYSPEC is "1" and ITEMALLOWSPEC is "0"; otherwise
                        // processing continues.
                        if (promotionDetailItem.item_subno != item.item_subno && itemqueryspec == "1" && itemallowspec == "0") //如果商品 在 促销规则里 不属于 则信息职位定价
                        {
                            item.SpecilPriceMsg = "商品 " + item.item_subno + " 不在特殊规则里,不能进行使用有限制的特殊价格方案!";

                            item.PromotionDetail1 = null;
                            item.ListSpecDetailBak = null;
                        }
                        else
                        {
                            // QUERY_PRICE_REJECT picks the query that fills ListSpecDetailBak. "0"
                            // uses the Retreat variant, and any other value, null included, uses
                            // GetSpecDetailBakByItem. Both results are sorted by method_priority,
                            // then newest update_Datetime first.
                            ispricereject = _saleOrderDI.GetSysParam().Where(s => s.param_code == "QUERY_PRICE_REJECT")
                                            .Select(s => s.param_value).ToList().FirstOrDefault(); //点击价格 是否影响促销规则

                            if (ispricereject == "0")
                                item.ListSpecDetailBak = _saleOrderDI.GetSpecDetailBakByItemRetreat(thisFAPromotionList[0].price_type, thisFAPromotionList[0].voucher_no, thisFAPromotionList[0].branch_no, item.item_subno).OrderBy(s => s.method_priority).ThenByDescending(s => s.update_Datetime).ToList();
                            else
                                item.ListSpecDetailBak = _saleOrderDI.GetSpecDetailBakByItem(thisFAPromotionList[0].price_type, thisFAPromotionList[0].voucher_no, thisFAPromotionList[0].branch_no, item.item_subno).OrderBy(s => s.method_priority).ThenByDescending(s => s.update_Datetime).ToList(); //增加一个排序，此排序为了逻辑无误

                            // The item is turned away here only when no spec rows came back and
                            // is_gift is "3". With no rows and any other is_gift, it still goes on
                            // to the branch lookup.
                            if (item.ListSpecDetailBak.Count == 0 && thisFAPromotionList[0].is_gift == "3")
                            {
                                // The message wording depends on whether a branch rejection record
                                // exists for the voucher.
                                if (_saleOrderDI.GetBranchPromotionInfoReject(thisFAPromotionList[0].price_type, thisFAPromotionList[0].voucher_no).FirstOrDefault() != null)
                                {
                                    item.SpecilPriceMsg = "商品 " + item.item_subno + " 不在特殊规则里 或者商品已经被退出,不能进行使用有限制的特殊价格方案!";
                                }
                                else
                                {
                                    item.SpecilPriceMsg = "商品 " + item.item_subno + " 不在特殊规则里,不能进行使用有限制的特殊价格方案!";
                                }

                                item.PromotionDetail1 = null;
                                item.ListSpecDetailBak = null;
                            }
                            else
                            {
                                // Among the branch rows for this promotion, item and Qty, the one
                                // with the lowest exc_order is applied.
                                var promotionDetail = _saleOrderDI.GetBranchPromotionBakByItem(thisFAPromotionList[0].price_type,
                                                        thisFAPromotionList[0].voucher_no, thisFAPromotionList[0].branch_no, item.item_subno, item.Qty)
                                                        .OrderBy(s => s.exc_order).FirstOrDefault();

                                if (promotionDetail != null)
                                {
                                    // Copies the promotion's key, quantity, prices, discounts and
                                    // points onto the item and sets Clsid to 1.
                                    item.ItemKey = promotionDetail.key_c;
                                    item.PromotionDetail1 = promotionDetail;
                                    item.Count = Convert.ToInt32(promotionDetail.sa_qty);
                                    item.UnitPrice = (decimal)promotionDetail.methodpriceper;
                                    item.NoMemberDiscount = (decimal)promotionDetail.nomem_discount;
                                    item.MinPrice = (decimal)promotionDetail.min_price;
                                    item.MinDiscount = (decimal)promotionDetail.min_discount;
                                    item.BonusPoint = promotionDetail.sdefine3;
                                    item.Clsid = 1;
                                    item.MemDiscount = (decimal)promotionDetail.vip_discount;
                                    item.MemberDiscount = (decimal)promotionDetail.mem_discount;
                                    item.UnitPriceAmt = (decimal)promotionDetail.methodpriceamt;
                                }
                                else
                                {
                                    // When no branch row fits this quantity, the item gets the
                                    // refusal message and loses its promotion data.
                                    item.SpecilPriceMsg = "商品 " + item.item_subno + " 不在特殊规则里 或者商品已经被退出,不能进行使用有限制的特殊价格方案!";

                                    item.PromotionDetail1 = null;
                                    item.ListSpecDetailBak = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        item.PromotionDetail1 = null;
                        item.ListSpecDetailBak = null;
                    }
                }
                else
                {
                    item.PromotionDetail1 = null;
                    item.ListSpecDetailBak = null;
                }
            }
            else
            {
                item.PromotionDetail1 = null;
                item.ListSpecDetailBak = null;
            }
            return item;

        }
        #endregion
        #region 分配促销促销单号
        /// <summary>
        /// Appends to itemM.PromotionSheetNoObj instead of replacing it, so calling twice adds the
        /// sheets twice. With a null sheetObj the list comes back unchanged.
        /// </summary>
        public static List<PromotionDetail> DistributeSheetPromotion(BitItemInfoEx1 itemM, List<PromotionDetail> sheetObj)
        {

            //优化了一下，防止没有查询到的情况。
            if (itemM.PromotionDetail1 != null && sheetObj != null)
            {
                // When a promotion has been chosen, only sheets matching both its voucher_no and
                // its PromId are appended.
                for (int x = 0; x < sheetObj.Count; x++)
                {
                    if (sheetObj[x].voucher_no == itemM.PromotionDetail1.voucher_no && sheetObj[x].PromId == itemM.PromotionDetail1.PromId)
                    {
                        itemM.PromotionSheetNoObj.Add(sheetObj[x]);
                    }
                }
            }
            else if (itemM.PromotionDetail1 == null && sheetObj != null)
            {
                // When no promotion has been chosen, every sheet is appended.
                foreach (var o in sheetObj)
                {
                    itemM.PromotionSheetNoObj.Add(o);
                }
            }

            return itemM.PromotionSheetNoObj;
        }
        #endregion
    }
}
