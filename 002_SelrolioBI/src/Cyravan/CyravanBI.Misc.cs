/*
 * Runs ERP stored procedures and data-layer writes for several business operations and wraps each
 * outcome in a ReturnModel: either success, or a failure carrying a code and the exception message
 * after the error is logged to _sysLogChannel. Three methods stage request rows in a gather table
 * under a new GUID batch key, pass that key to a procedure, and delete the batch afterwards; they
 * also delete it in the catch once the insert has gone through. Three save methods serialize work
 * per sheet number with a LockHelper lock object and an ExpireDate window. They check a recall
 * table, clear earlier rows, insert the master and then the details, and return the first row of a
 * final push step. GetVipCzSuit and ZhongTaiGetCardExVo branch on whether the ZhongTai platform is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.DI.Cyravan;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.ZhongTai;
using Selrolio.Model.Erp.PDA;
namespace Selrolio.BI.Cyravan
{
    /// <summary>
    /// 当为直营传过来的单保存单时，查是否存在单，若存在先删除，后保存
    /// </summary>
    public partial class CyravanBI :BaseBI
    {
        /// <summary>
        /// 获取加工单打印数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetCookPrint(CookPrintReq req, bool isWcfDuplex = false)
        {
            // QueryCount is always overwritten from customer config, so any value the caller set
            // is discarded; duplex calls take the cloud limit and all other calls take the
            // middleware limit.
            if (isWcfDuplex)
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            }
            var result = new ReturnModel<DataTable>();
            try
            {
                // These parameter names must match the parameters declared by ma_pr_get_cookprint,
                // since the procedure is called by name with this array.
                var parms = new List<DbPars>()
                {
                    new DbPars {ParameterName="@PrintName",Value=req.PrintName},
                    new DbPars {ParameterName="@ItemId",Value=req.ItemId},
                    new DbPars {ParameterName="@ItemSubNo",Value=req.ItemSubNo},
                    new DbPars {ParameterName="@RowVersion",Value=req.RowVersion},
                    new DbPars {ParameterName="@QueryCount",Value=req.QueryCount},
                };
                var resultset = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_get_cookprint", parms.ToArray());
                // Only the first table of the result set is returned; a set with no tables throws
                // at index 0 and is reported through the catch as "-9".
                return CommonDealReturnModel.Success(result, resultset.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                // Failures return code "-9" with the exception text and a null table, after the
                // exception is logged.
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, (DataTable)null);
            }
        }


        /// <summary>
        /// 维护供应商对应商品的进价
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataSet> FreashPrBill_Insert_itemsup(freashPrBill_insert_itemsupReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataSet>();
            //生成批次
            var GuidNo = Guid.NewGuid().ToString();
            // isInsert records whether staging rows were written, so the catch deletes the batch
            // only when there is something under GuidNo to delete.
            var isInsert = false;
            try
            {
                // The details are staged under this call's own GuidNo; the procedure below
                // receives the same key as @GuidNo, so rows from concurrent calls stay in separate
                // batches.
                _itemDI.InsertAgrpGatherDetail(GuidNo, req.Details);
                isInsert = true;
                var parms = new List<DbPars>()
                {
                    new DbPars {ParameterName="@SheetNo",Value=req.SheetNo},
                    new DbPars {ParameterName="@SupId",Value=req.SupId},
                    new DbPars {ParameterName="@GuidNo",Value=GuidNo},
                };
                var resultset = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_freashPrBill_insert_itemsup", parms.ToArray());
                // The staging cleanup runs only after the procedure returns, so the staged rows
                // remain readable for the whole procedure run.
                CommonDealReturnModel.Success(result, resultset);
                // If this delete throws, the catch runs with isInsert true, tries the delete again
                // and returns "-9", even though the procedure already completed.
                _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);
                return result;
            }
            catch (Exception ex)
            {
                // The staged batch is removed on failure too, but only when the staging insert
                // itself succeeded; if InsertAgrpGatherDetail threw, nothing is deleted.
                if (isInsert)
                {
                    _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);
                }
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataSet>(result, "-9", ex.Message, (DataSet)null);
            }
        }
        /// <summary>
        /// 维护供应商对应商品的进价
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataSet> FreashPrBill_Insert_itemstock(freashPrBill_insert_itemstockReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataSet>();
            //生成批次
            var GuidNo = Guid.NewGuid().ToString();
            var isInsert = false;
            try
            {
                // Same staging pattern as FreashPrBill_Insert_itemsup, but here the procedure is
                // keyed by branch number instead of sheet and supplier.
                _itemDI.InsertAgrpGatherDetail(GuidNo, req.Details);
                isInsert = true;
                var parms = new List<DbPars>()
                {
                    new DbPars {ParameterName="@BranchNo",Value=req.BranchNo},
                    new DbPars {ParameterName="@GuidNo",Value=GuidNo},
                };
                var resultset = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_freashPrBill_insert_itemstock", parms.ToArray());
                CommonDealReturnModel.Success(result, resultset);
                // Cleanup follows the procedure; a failure here sends control to the catch, which
                // deletes the batch again and returns "-9".
                _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);
                return result;
            }
            catch (Exception ex)
            {
                if (isInsert)
                {
                    _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);
                }
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataSet>(result, "-9", ex.Message, (DataSet)null);
            }

        }
        /// <summary>
        /// 东网条权限功能
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataSet> InsertOperRoles(InsertOperRolesReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataSet>();
            // A null or empty detail list is rejected with "-25" before any GUID batch is created,
            // so this path has nothing to clean up.
            if (req.Details == null || req.Details.Count <= 0)
            {
                return CommonDealReturnModel.Fail(result, "-25", "请求参数不存在", (DataSet)null);
            }
            var GuidNo = Guid.NewGuid().ToString();
            bool IsInsert = false;
            try
            {
                // Each detail becomes one gather row: FFuncId goes into ItemId and FValue into
                // ItemValue, and every row shares this call's GuidNo. The Select is lazy and is
                // materialized by ToList on the next line.
                var insertreqs = req.Details.Select(x => new ma_t_gather_item { GuidNo = GuidNo, ItemId = x.FFuncId, ItemValue = x.FValue });
                _itemDI.InsertAgrpGatherDetail(insertreqs.ToList());
                IsInsert = true;
                // All four parameters are sent as VarChar with size 100, unlike the other
                // procedure calls here, which pass only a name and a value.
                var parms = new List<DbPars>()
                {
                    new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@RoleId", Value = req.RoleId },
                    new DbPars { SqlDbType = SqlDbType.VarChar,Size=100, ParameterName = "@RoleNo", Value = req.RoleNo },
                    new DbPars { SqlDbType = SqlDbType.VarChar,Size=100, ParameterName = "@RoleName", Value =req.RoleName },
                    new DbPars { SqlDbType = SqlDbType.VarChar,Size=100, ParameterName = "@GuidNo", Value = GuidNo },
                };
                var resultset = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_insert_operrole", parms.ToArray());
                CommonDealReturnModel.Success(result, resultset);
                // The batch is deleted only after ma_pr_insert_operrole has read it; if the
                // procedure throws, the catch removes it instead.
                _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);

                return result;
            }
            catch (Exception ex)
            {
                if (IsInsert)
                {
                    _itemDI.DeleteAgrpGatherDetailByGuidNo(GuidNo);
                }
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataSet>(result, "-9", ex.Message, (DataSet)null);
            }
        }

        /// <summary>
        /// 会员充值套餐数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetVipCzSuit(VipCzSuitReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataTable>();
            try
            {
                // With ZhongTai enabled, recharge rules come from the platform and are reshaped
                // here into a table; otherwise the local data layer supplies the table directly.
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel))//是否是中台
                {
                    var czResult = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiGetRechargeRuleList(req.userId, req.BranchNo);
                    if (czResult.Success)
                    {
                        // Columns added by name alone are string-typed, so every value written
                        // below is text, including the numeric ones.
                        var resultTable = new DataTable();
                        resultTable.Columns.Add("CzNo");
                        resultTable.Columns.Add("CzAmount");
                        resultTable.Columns.Add("CzMemo");
                        resultTable.Columns.Add("ZsAmount");
                        resultTable.Columns.Add("ZsJiFen");
                        resultTable.Columns.Add("ZsLiQuan");
                        resultTable.Columns.Add("ZsItem");
                        foreach (var czItem in czResult.Data)
                        {
                            // Amounts arrive in cents: money 10000 gives CzAmount "100.00", and
                            // giveMoney 2000 gives ZsAmount 20.0.
                            var CzAmount = (Convert.ToInt32(czItem.money) / 100d).ToString("f2");
                            double ZsAmount = Convert.ToInt32(czItem.giveMoney) / 100d;
                            var CzMemo = string.Format("充值{0}送{1}元", CzAmount, ZsAmount.ToString("f2"));
                            // With CardSource "1" the row keeps only the base gift money: points
                            // are zero, and the coupon, member-day and first-recharge extras below
                            // are all skipped.
                            int ZsJiFen = req.CardSource == "1" ? 0 : Convert.ToInt32(czItem.giveIntegral);
                            string ZsLiQuan = "";
                            if (req.CardSource != "1")
                            {
                                if (czItem.giveCouponsVoList != null && czItem.giveCouponsVoList.Count > 0)
                                {
                                    // The coupon count is the sum of num across the list, so two
                                    // entries with num 2 and 3 produce a count of 5.
                                    ZsLiQuan = "充值送券" + czItem.giveCouponsVoList.Sum(x => Convert.ToInt32(x.num)) + "张";
                                }
                                // On a member day, the extra money is added to ZsAmount and to the
                                // memo only when it is positive. The member-day points are added
                                // unconditionally.
                                if (czItem.memberDay == "1")//会员日
                                {
                                    var memberDayZhong = Convert.ToInt32(czItem.memberDayGiveMoney) / 100d;
                                    if (memberDayZhong > 0)
                                    {
                                        ZsAmount = ZsAmount + memberDayZhong;
                                        CzMemo = CzMemo + string.Format(",会员日送{0}元", memberDayZhong.ToString("f2"));
                                    }
                                    ZsJiFen = ZsJiFen + Convert.ToInt32(czItem.memberDayGiveScore);

                                    if (czItem.memberDayGiveCouponsList != null && czItem.memberDayGiveCouponsList.Count > 0)
                                    {
                                        // Coupon texts are joined with a comma only when earlier
                                        // coupon text exists, so the first part never starts with
                                        // a comma.
                                        ZsLiQuan = (string.IsNullOrWhiteSpace(ZsLiQuan) ? "" : ZsLiQuan + ",") + "会员日送券" + czItem.memberDayGiveCouponsList.Sum(x => Convert.ToInt32(x.num)) + "张";
                                    }
                                }
                                // A firstRecharge value of "0" enables the first-recharge bonus.
                                // Its money is added only when positive, and its coupons are
                                // appended after any earlier coupon text.
                                if (czItem.firstRecharge == "0")//首充
                                {
                                    var firstGiveMoney = Convert.ToInt32(czItem.firstGiveMoney) / 100d;
                                    if (firstGiveMoney > 0)
                                    {
                                        ZsAmount = ZsAmount + firstGiveMoney;
                                        CzMemo = CzMemo + string.Format(",首充送{0}元", firstGiveMoney.ToString("f2"));
                                    }
                                    if (czItem.firstGiveCouponsVoList != null && czItem.firstGiveCouponsVoList.Count > 0)
                                    {
                                        ZsLiQuan = (string.IsNullOrWhiteSpace(ZsLiQuan) ? "" : ZsLiQuan + ",") + "首充送券" + czItem.firstGiveCouponsVoList.Sum(x => Convert.ToInt32(x.num)) + "张";
                                    }
                                }
                            }
                            var czrow = resultTable.NewRow();
                            czrow["CzNo"] = czItem.ruleId;
                            czrow["CzAmount"] = CzAmount;
                            czrow["CzMemo"] = CzMemo;
                            // ZsAmount is written with the default double format rather than "f2":
                            // 20.0 plus a 5.0 member-day bonus is written as "25", while CzAmount
                            // is written as "100.00".
                            czrow["ZsAmount"] = ZsAmount.ToString();
                            czrow["ZsJiFen"] = ZsJiFen.ToString();
                            czrow["ZsLiQuan"] = ZsLiQuan;
                            // ZsItem is always empty in the ZhongTai branch; the column exists so
                            // the table has the same columns as the local branch.
                            czrow["ZsItem"] = "";
                            resultTable.Rows.Add(czrow);
                        }
                        return CommonDealReturnModel.Success(result, resultTable);
                    }
                    else
                    {
                        // A platform failure passes the platform's own StatusNo and Message
                        // through, instead of "-9".
                        return CommonDealReturnModel.Fail(result, czResult.StatusNo, czResult.Message, (DataTable)null);
                    }
                }
                else
                {
                    // In the non-ZhongTai branch, the first table from the local query is returned
                    // as is.
                    return CommonDealReturnModel.Success(result, _personDI.GetVipCzSuit().Tables[0]);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message, (DataTable)null);
            }

        }


        public ReturnModel<MaPrInsertPurchaseOrderResp> InsertPurchaseACBill(InsertPurchaseACBillReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<MaPrInsertPurchaseOrderResp>();
            // Each sheet number maps to a lock object from LockHelper, and Monitor.Enter makes
            // concurrent calls for the same sheet wait for one another.
            var lockobj = LockHelper.GetLock(req.Master.Sheetno);
            Monitor.Enter(lockobj);
            // A caller is refused with "-9" while ExpireDate is set and still in the future. The
            // value is set three seconds ahead just below and reset to null in the finally block.
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertPurchaseOrderResp>(result, "-9", "3s内不能重复保存");
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // CheckReCall looks up the sheet in ma_t_check_supsheet_master. A non-null hit
                // means a bill was already produced, and its Memo is returned as the existing
                // sheet number with code "-31".
                var check = _cyravanDI.CheckReCall(req.Master.Sheetno, "ma_t_check_supsheet_master");
                if (check != null)
                {
                    return CommonDealReturnModel.Fail(result, "-31", "单据已生成，单号" + (check.Memo) + "，请确认",
                        new MaPrInsertPurchaseOrderResp
                        {
                            SheetNo = check.Memo

                        });
                }
                // Earlier rows for this sheet are cleared before the master is inserted, so a
                // repeated save does not leave duplicate master rows behind.
                _cyravanDI.DeleteRowByColumn("ma_t_check_supsheet_master", "sheetNo", req.Master.Sheetno);

                _salesDI.InsertPurchaseACBillMaster(req.Master);
                // Details are optional. The detail table is cleared and refilled only when details
                // are sent; otherwise the master is saved alone.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_check_supsheet_detail", "sheetNo", req.Master.Sheetno);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertPurchaseACBillDetail(item);
                    }
                }
                // The push result's first element becomes the response data; a null or empty push
                // result gives null data through the null-conditional and FirstOrDefault.
                CommonDealReturnModel.Success(result, _salesDI.PushPurchaseACBill(req.Master.Sheetno)?.FirstOrDefault());
            }

            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertPurchaseOrderResp>(result, "-9", ex.Message, (MaPrInsertPurchaseOrderResp)null);
            }
            finally
            {
                // ExpireDate is reset and the monitor released on every path that reaches the try
                // block, including the "-31" and exception returns.
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
            // Reached only on success, after the finally block has run, with result filled from
            // the push step.
            return result;
        }




        public ReturnModel<InsertGoodsArrangeResp> InsertGoodsArrange(InsertGoodsArrangeReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<InsertGoodsArrangeResp>();
            // The goods-arrange save uses the same per-sheet locking and three-second window as
            // InsertPurchaseACBill.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockobj);
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<InsertGoodsArrangeResp>(result, "-9", "3s内不能重复保存");
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // The recall check and the delete below both use the ItemFacing master temp table
                // for this sheet.
                var check = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_ItemFacing_Master_Temp");
                if (check != null)
                {
                    return CommonDealReturnModel.Fail(result, "-31", "单据已生成，单号" + (check.Memo) + "，请确认",
                        new InsertGoodsArrangeResp
                        {
                            SheetNo = check.Memo

                        });
                }
                _cyravanDI.DeleteRowByColumn("ma_t_ItemFacing_Master_Temp", "SheetNo", req.Master.SheetNo);

                _salesDI.InsertGoodsArrangeMaster(req.Master);
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    // The detail temp rows are cleared only when details are supplied, then each
                    // detail is inserted one by one.
                    _cyravanDI.DeleteRowByColumn("ma_t_ItemFacing_Detail_Temp", "SheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertGoodsArrangeDetail(item);
                    }
                }
                // The final InsertGoodsArrange call runs after the master and details are in
                // place, and its first result row becomes the response.
                CommonDealReturnModel.Success(result, _salesDI.InsertGoodsArrange(req.Master.SheetNo)?.FirstOrDefault());
            }

            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<InsertGoodsArrangeResp>(result, "-9", ex.Message, (InsertGoodsArrangeResp)null);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
            return result;
        }


        public ReturnModel<InsertPurchaseOrderPlanResp> InsertReturnPlan(InsertPurchaseOrderPlanReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<InsertPurchaseOrderPlanResp>();

            // The return-plan save follows the same lock, window, recall check, clear and insert
            // sequence as the two methods above, keyed by req.Master.SheetNo.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockobj);
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<InsertPurchaseOrderPlanResp>(result, "-9", "3s内不能重复保存");
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // The receiving-note master table serves both as the recall check source and as
                // the table cleared before the insert.
                var check = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_receiving_note_master");
                if (check != null)
                {
                    return CommonDealReturnModel.Fail(result, "-31", "单据已生成，单号" + (check.Memo) + "，请确认",
                        new InsertPurchaseOrderPlanResp
                        {
                            SheetNo = check.Memo

                        });
                }
                _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_master", "sheetNo", req.Master.SheetNo);

                _salesDI.InsertReceivingNoteMaster(req.Master);
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    // Detail rows for the sheet are removed and re-inserted only when the request
                    // carries details.
                    _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertReceivingNoteDetail(item);
                    }
                }
                // InsertReturnPlan runs after all rows are written, and its first row (or null)
                // becomes the response data.
                CommonDealReturnModel.Success(result, _salesDI.InsertReturnPlan(req.Master.SheetNo)?.FirstOrDefault());
            }

            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<InsertPurchaseOrderPlanResp>(result, "-9", ex.Message, (InsertPurchaseOrderPlanResp)null);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
            return result;
        }

        /// <summary>
        /// 实时获取中台卡显示的参数，是根据erp基础权限的，中台只能存储第一条有效的
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<CardExVoResp> ZhongTaiGetCardExVo(SsPrGetVipDetailRequest req, bool isWcfDuplex = false)
        {
            // Card display parameters exist only on the ZhongTai platform; with it disabled, the
            // method returns "-9" and a fixed message without calling anything.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                try
                {
                    // The platform result is returned unchanged; only exceptions are caught,
                    // logged and turned into "-9" here.
                    return ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiGetCardExVo();
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(this._sysLogChannel, ex);
                    return CommonDealReturnModel.Fail<CardExVoResp>(new ReturnModel<CardExVoResp>(), "-9", ex.Message, (CardExVoResp)null);
                }
            }
            return CommonDealReturnModel.Fail<CardExVoResp>(new ReturnModel<CardExVoResp>(), "-9", "确保erp有开通有数", (CardExVoResp)null);
        }
    }
}
