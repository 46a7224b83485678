/*
 * Reads promotion data for a branch through the PDADI query helper and answers two pricing
 * questions: which VIP discount applies to an item, and whether a sheet, item and barcode triple
 * is listed in PromotionOutsideItem. The constructor resolves the PDADI instance and loads that
 * table from CacheHelper. IsInOutsideItems reads only this cached copy, so RefreshCache must run
 * before later changes are seen, while GetPromotionOutsideItem queries the database directly and
 * leaves the cache alone. GetPromotionTable returns the rows active at the current moment, and
 * getNewDiscount may consult VipClsDiscount and ItemClsDao.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LordaTec.CommonUtil;
using LordaTec.Model;

namespace LordaTec.DAO
{
    public class PromotionDao
    {
        /// <summary>
        /// Kept so that ItemClsDao and CacheHelper lookups use the same channel as this instance.
        /// </summary>
        SysLogChannel _custBr = null;
        /// <summary>
        /// Cached rows with SheetId, ItemId and Barcode columns, loaded per instance and stale
        /// until RefreshCache runs.
        /// </summary>
        DataTable _promotionOutsideItem = null;
        PDADI _pdaDI = null;
        public PromotionDao(SysLogChannel custBr)
        {
            _custBr = custBr;
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
            _promotionOutsideItem = CacheHelper.Get<DataTable>(_custBr, "PromotionOutsideItem");
        }
        public void RefreshCache()
        {
            _promotionOutsideItem = CacheHelper.Get<DataTable>(_custBr, "PromotionOutsideItem");
        }
        #region GetPromotionTable
        public DataTable GetPromotionTable(string BranchId)
        {
            // now is read once so that the date, weekday, day-of-month and time parameters all
            // describe the same instant.
            DateTime now = DateTime.Now;
            // Each promotion row is left-joined to its effective entries and to this branch's
            // overall-limit usage. A promotion without effective entries still returns one row
            // with null entry columns, and ActualQty is 0 when no usage row exists. Newest
            // OperDate comes first.
            string sql = string.Format(@"SELECT  rtrim(A.Id) as Id,
                                                    rtrim(A.PromotionModel) as PromotionModel,
                                                    rtrim(A.PromotionFun) as PromotionFun,
                                                    rtrim(A.PromotionFlag) as PromotionFlag,
                                                    rtrim(A.VipDiscountFlag) as VipDiscountFlag,
                                                    rtrim(A.VipJoinTimesPreDay) as VipJoinTimesPreDay,
                                                    rtrim(A.VipJoinTimesPreMonth) as VipJoinTimesPreMonth,
                                                    rtrim(A.VipClsId) as VipClsId,
                                                    A.PromotionAmtFlag as PromotionAmtFlag,
                                                    A.ShresholdAmt as ShresholdAmt,
                                                    A.FoldedFlag as FoldedFlag,
                                                    A.MultiplicateFlag as MultiplicateFlag,
                                                    A.ProfitAmt as ProfitAmt,
                                                    A.Discount as PromotionDiscount,
                                                    A.OperDate as OperDate,
                                                    rtrim(B.ItemId) as ItemId,
                                                    rtrim(B.Barcode) as Barcode,
                                                    rtrim(B.PromotionFlag) as PromotionDest,
                                                    B.PromotionPrice as PromotionPrice,
                                                    B.Discount as Discount,
                                                    B.ThresholdQty as ThresholdQty,
                                                    B.limitQty as limitQty,
                                                    rtrim(B.OverAlllimitQty) as OverAlllimitQty,
                                                    B.ApportionPrice as ApportionPrice,
                                                    B.Integral as Integral,
                                                    rtrim(B.StartTime) as StartTime,
                                                    rtrim(B.EndTime) as EndTime,
                                                    rtrim(B.BrandId) as E_BrandId,
                                                    rtrim(B.ItemClsId) as E_ItemClsId,
                                                    rtrim(B.ItemSupId) as E_ItemSupId,
                                                    isnull(C.ActualQty,0) as ActualQty
                                                  FROM Promotion A
	                                         LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                             LEFT JOIN OverAlllimit C ON A.Id=C.SheetId  AND C.BranchId=@BranchId2 And C.ItemId=B.ItemId And C.Barcode=B.Barcode
                                                 WHERE (isnull(A.BranchId,'') ='' OR A.BranchId LIKE @BrandId )	AND 
                                                      A.BeginDate<= @BeginDate AND 
                                                      A.EndDate>=@EndDate AND
                                                      ((A.PromotionDayType='0' AND substring(A.WeekdayStr, @WeekDay+1 ,1)='1') OR (A.PromotionDayType='1' AND ',' + A.PromotionDayStr + ',' like @Day)) AND
                                                      A.BeginTime<=@BeginTime  AND
                                                      A.EndTime>=@EndTime AND 
                                                      A.EffectFlag=1 AND A.ApproveFlag='1'
	                                          ORDER BY OperDate DESC  "
                                          );
            // A.BranchId is matched as a comma-wrapped list: branch 03 becomes %,03,%, so the
            // stored list needs a comma on each side of every id, and an empty or null BranchId
            // applies to every branch. @WeekDay uses DayOfWeek (Sunday is 0) and SQL substring is
            // 1-based, so Wednesday (3) reads the 4th flag of WeekdayStr. Day-of-month lists are
            // wrapped in commas so that day 5 matches "1,5" but not "15". Times are compared as
            // HHmm text, for example 0930.
            DbPars[] pars = new DbPars[] { 
                new DbPars() { ParameterName = "@BranchId2", Value = BranchId },
                new DbPars() { ParameterName = "@BrandId", Value = "%," + BranchId + ",%" },
                new DbPars() { ParameterName = "@BeginDate", Value = now.ToString("yyyy-MM-dd") },
                new DbPars() { ParameterName = "@EndDate", Value = now.ToString("yyyy-MM-dd") },
                new DbPars() { ParameterName = "@WeekDay", Value = ((int)now.DayOfWeek).ToString("d") },
                new DbPars() { ParameterName = "@Day", Value = "%," + now.Day.ToString() + ",%" },
                new DbPars() { ParameterName = "@BeginTime", Value = now.ToString("HHmm") },
                new DbPars() { ParameterName = "@EndTime", Value = now.ToString("HHmm") }
            };
            // Only the first result table is used.
            DataTable dt = _pdaDI.QueryData(sql, pars, isSqlText: true).Tables[0];
            return dt;
        }
        #endregion GetPromotionTable

        #region GetPromotionOutsideItem
        public DataTable GetPromotionOutsideItem()
        {
            string sql = " select SheetId,ItemId,Barcode  from PromotionOutsideItem ";
            DataTable dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            return dt;
        }
        #endregion GetPromotionOutsideItem

        #region 获取折扣
        /// <summary>
        /// 获取折扣
        /// </summary>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="openYs"></param>
        /// <returns></returns>
        public double getNewDiscount(Vip mainVip, Item itemObj, bool openYs)
        {
            // A missing VIP or item means no discount, returned as 0.
            if (mainVip == null || itemObj == null)
                return 0;
            double newVipDiscount = mainVip.VipClsMode.Discount;
            string PreferentialType = string.Empty;
            PreferentialType = mainVip.VipClsMode.PreferentialType;
            // With openYs set, only PreferentialType "1" yields the class discount; every other
            // type returns 0, and no category or brand lookup runs.
            if (openYs)
            {
                if (PreferentialType == "1")
                {
                    return newVipDiscount;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // Otherwise the class discount is the default. It is replaced only when
                // PreferentialFlag is "1" and a matching type 2 (category) or type 3 (brand) row
                // exists in VipClsDiscount.
                if (mainVip.VipClsMode.PreferentialFlag == "1" && (PreferentialType == "2" || PreferentialType == "3"))
                {
                    if (PreferentialType == "2")
                    {
                        List<ItemCls> listItemCls = new ItemClsDao(_custBr).GetClsListByChild(itemObj.ItemClsId);
                        string itemClsIds = "";
                        List<DbPars> clsPars = new List<DbPars>();
                        clsPars.Add(new DbPars() { ParameterName = "@VipClsId", Value = mainVip.VipClsMode.Id });
                        foreach (var tmpCLs in listItemCls)
                        {
                            // One parameter per class. @VipClsId already takes the first slot, so
                            // names start at @ClsId1, and two classes give "@ClsId1,@ClsId2" once
                            // the trailing comma is cut.
                            string parName = "@ClsId" + clsPars.Count.ToString();
                            itemClsIds += parName + ",";
                            clsPars.Add(new DbPars() { ParameterName = parName, Value = tmpCLs.Id });
                        }
                        // If GetClsListByChild returns no classes, no query runs and the class
                        // discount stands.
                        if (itemClsIds.Length > 0)
                        {
                            itemClsIds = itemClsIds.Substring(0, itemClsIds.Length - 1);
                            // Ordering by ClsOrBranId descending and taking the first row picks
                            // the highest matching id when several classes have a discount.
                            var dtClsDiscount = _pdaDI.QueryData("select Discount from VipClsDiscount where VipClsId=@VipClsId and ClsOrBranId in (" + itemClsIds + ")  order by ClsOrBranId desc", clsPars.ToArray(), isSqlText: true).Tables[0];
                            if (dtClsDiscount != null && dtClsDiscount.Rows.Count > 0)
                                newVipDiscount = Convert.ToDouble(dtClsDiscount.Rows[0]["Discount"].ToString());
                        }

                    }
                    else if (PreferentialType == "3")
                    {
                        DbPars[] brandPars = new DbPars[] {
                            new DbPars() { ParameterName = "@VipClsId", Value = mainVip.VipClsMode.Id },
                            new DbPars() { ParameterName = "@BrandId", Value = itemObj.ItemBrandId }
                        };
                        // If the brand has no row, the class discount is kept.
                        var dtClsDiscount = _pdaDI.QueryData("select Discount from VipClsDiscount where VipClsId=@VipClsId and ClsOrBranId=@BrandId", brandPars, isSqlText: true).Tables[0];
                        if (dtClsDiscount != null && dtClsDiscount.Rows.Count > 0)
                            newVipDiscount = Convert.ToDouble(dtClsDiscount.Rows[0]["Discount"].ToString());

                    }
                }
                return newVipDiscount;

            }
        }
        #endregion getNewDiscount

        #region 参与促销货品检查
        public bool IsInOutsideItems(string sheetId, string itemId, string barcode)
        {
            // Both sides are trimmed before comparing, and the arguments must be non-null because
            // Trim is called on them. Only the cached table is searched.
            return _promotionOutsideItem.AsEnumerable().Where(a => BaseUtil.VarToStr(a["SheetId"]) == sheetId.Trim()
                     && BaseUtil.VarToStr(a["ItemId"]) == itemId.Trim()
                     && BaseUtil.VarToStr(a["Barcode"]) == barcode.Trim()).Count() > 0;
        }
        #endregion IsInOutsideItems
    }
}
