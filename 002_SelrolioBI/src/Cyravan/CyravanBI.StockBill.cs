/*
 * Serves sales, purchase-plan, branch, item and stock-bill requests by calling the sales, basis,
 * item and shared data-access objects and wrapping their output in ReturnModel results through
 * CommonDealReturnModel. The read handlers return the first table of the DataSet they get back, or
 * that table turned into one JObject, and turn any exception into a logged failure with code "-9".
 * The POS sale backup handler and the three stock-bill insert handlers serialize work on a lock
 * object that LockHelper hands out per sheet number. They delete rows already stored for that
 * sheet number and insert master rows before detail rows. The stock-bill inserts then run one
 * data-access step keyed by the sheet number and return its first table as one JObject.
 */
using System;
using System.Data;
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region InsertPosSaleRe
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,InsertPosSaleRe
        public ReturnModel<MaPrInsertPosSaleReResp> InsertPosSaleRe1(MaPrInsertPosSaleReReq req, bool isWcfDuplex = false)
        {
            // The result object is created before the lock and the try, so the already-processed,
            // success and failure paths all fill and return this same instance.
            ReturnModel<MaPrInsertPosSaleReResp> r = new ReturnModel<MaPrInsertPosSaleReResp>();
            // The lock is keyed by req.SalesMaster.SheetNo, so req and its SalesMaster must be
            // non-null; a null here throws before the try is entered and is not turned into a "-9"
            // result.
            System.Threading.Monitor.Enter(LockHelper.GetLock(req.SalesMaster.SheetNo));
            try
            {
                // Replays are answered as success: when the sales data layer reports this sheet
                // number as already processed, the handler returns Ret "1" with a message saying
                // the interface was already called successfully, and writes nothing.
                if (this._salesDI.IsOrderProcessed1(req?.SalesMaster?.SheetNo))
                {
                    return CommonDealReturnModel.Success(r, new MaPrInsertPosSaleReResp()
                    {
                        Ret = "1"
                    }, 1, 0, "接口已经调用成功，不能再次调用");
                }
                // The three backup tables are cleared for this sheet number before inserting, so a
                // repeated call for an unprocessed sheet replaces the earlier backup rows instead
                // of adding a second copy. These deletes match on the "sheet_no" column.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master_bak", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail_bak", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail_bak", "sheet_no", req.SalesMaster.SheetNo);

                // The master backup row goes in first and also carries the request's XqOrderNo and
                // XqOrderType, which sit on the request rather than on SalesMaster.
                this._salesDI.InsertSalessMasterBak(req.SalesMaster,req.XqOrderNo,req.XqOrderType);
                // A null or empty detail list is allowed; the sheet is then stored with a master
                // row and no detail rows.
                if (req.SalesDetail != null && req.SalesDetail.Count > 0)
                {
                    foreach (MaTSalessDetailReq item in req.SalesDetail)
                    {
                        this._salesDI.InsertSalessDetailbak(item);
                    }
                }

                if (req.SalesPayDetail != null && req.SalesPayDetail.Count > 0)
                {
                    foreach (MaTPayssDetailReq item in req.SalesPayDetail)
                    {
                        // Only pay lines whose PayName equals the points-payment label exactly are
                        // changed: they get the master's DeductJf as a string and the master's
                        // VipNo as TradeNo before insertion. These values are written into the
                        // request's own items; every other pay line is inserted as received.
                        if (!String.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                        {
                            item.DeductJf = req.SalesMaster.DeductJf.ToString();
                            item.TradeNo = req.SalesMaster.VipNo;
                        }

                        this._salesDI.InsertPayssDetailBak(item);
                    }
                }

                // Ret "1" signals success; the finally block still runs after this return to
                // release the lock.
                return CommonDealReturnModel.Success(r, new MaPrInsertPosSaleReResp()
                {
                    Ret = "1"
                }, 1, 0, "成功");
            }
            catch (Exception e)
            {
                // Failures are logged to the system log channel and reported with code "-9" and
                // the exception message; backup rows written before the exception are not removed
                // here.
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(r, "-9", e.Message, null);
            }
            finally
            {
                // The lock is looked up again by the same sheet number, so this Exit only matches
                // the Enter if GetLock returns the same object for an equal key.
                System.Threading.Monitor.Exit(LockHelper.GetLock(req.SalesMaster.SheetNo));
            }
        }
        public ReturnModel<MaPrInsertPosSaleReResp> InsertPosSaleRe2(MaPrInsertPosSaleReReq req)
        {
            // Forwards to InsertPosSaleRe with false as the second argument and returns its result
            // unchanged.
            return InsertPosSaleRe(req, false);
        }
        #endregion

        #region GetPurchaseOrderPlanList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetPurchaseOrderPlanList
        public ReturnModel<DataTable> GetPurchaseOrderPlanList(GetPurchaseOrderPlanListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Only Tables[0] of the returned DataSet is passed back; if the data layer returns
                // a DataSet with no tables, the index throws and the catch reports it as a "-9"
                // failure.
                DataSet dsRes = this._salesDI.GetPurchaseOrderPlanList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region GetPurchaseOrderPlanInfo
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetPurchaseOrderPlanInfo
        public ReturnModel<DataTable> GetPurchaseOrderPlanInfo(GetPurchaseOrderPlanInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Same shape as the plan list: the whole request goes to the sales data layer and
                // only the first table comes back.
                DataSet dsRes = this._salesDI.GetPurchaseOrderPlanInfo(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion



        #region GetRequestItemSum
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetRequestItemSum
        public ReturnModel<DataTable> GetRequestItemSum(GetRequestItemSumReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Any tables after the first in the returned DataSet are dropped.
                DataSet dsRes = this._salesDI.GetRequestItemSum(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region GetLeagueBranchCredit
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetLeagueBranchCredit
        public ReturnModel<JObject> GetLeagueBranchCredit(GetLeagueBranchCreditReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> r = new ReturnModel<JObject>();
            try
            {
                // This lookup goes through the basis data layer rather than the sales one.
                DataSet dsRes = this._basisDI.GetLeagueBranchCredit(req);
                // FirstOrDefaultToJObject turns the first table into a single JObject, so the
                // caller receives one JObject instead of a DataTable.
                return CommonDealReturnModel.Success<JObject>(r, dsRes.Tables[0].FirstOrDefaultToJObject(), null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<JObject>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region GetDcBranchItemQty
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetDcBranchItemQty
        public ReturnModel<JObject> GetDcBranchItemQty(GetDcBranchItemQtyReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> r = new ReturnModel<JObject>();
            try
            {
                DataSet dsRes = this._basisDI.GetDcBranchItemQty(req);
                // As with the credit lookup, the quantity result is reduced to one JObject built
                // from the first table.
                return CommonDealReturnModel.Success<JObject>(r, dsRes.Tables[0].FirstOrDefaultToJObject(), null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<JObject>(r, "-9", e.Message, null);
            }
        }
        #endregion
        #region GetBranchList2
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetBranchList2
        public ReturnModel<DataTable> GetBranchList2(MaPrGetBranchListReq2 req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Only req.OperId reaches the query; any other fields of the request are ignored.
                DataSet dsRes = this._basisDI.GetBranchList2(req.OperId);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region GetPosItemDetailList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,GetPosItemDetailList
        public ReturnModel<DataTable> GetPosItemDetailList(MaPrGetPosItemDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Item detail rows come from the item data layer, not the sales or basis one.
                DataSet dsRes = this._itemDI.GetPosItemDetailList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockGetUseBillList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetUseBillList
        public ReturnModel<DataTable> StockGetUseBillList(StockGetUseBillListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // The list query receives the whole request, while the matching info query below
                // receives only a sheet number.
                DataSet dsRes = _salesDI.StockGetUseBillList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockGetUseBillInfo
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetUseBillInfo
        public ReturnModel<DataTable> StockGetUseBillInfo(StockGetUseBillInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Only SheetNo is passed, so a single bill is looked up by its number.
                DataSet dsRes = _salesDI.StockGetUseBillInfo(req.SheetNo);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockInsertUseBill
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockInsertUseBill
        public ReturnModel<object> StockInsertUseBill(StockInsertUseBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> r = new ReturnModel<object>();
            // The lock object is shared by insert calls with the same master sheet number and also
            // carries ExpireDate, the time until which a new save for that sheet is refused.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            // Enter happens before the try, so req.Master must be non-null; a null Master throws
            // here and is not reported as "-9".
            System.Threading.Monitor.Enter(lockobj);
            // The repeat check runs while holding the lock: a non-null ExpireDate at or after the
            // current time makes the call fail with "-9" and a message that the bill cannot be
            // saved again within 3 seconds.
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<object>(r, "-9", "3s内不能重复保存", null);
            }
            // A save entering at time t stores t plus 3 seconds; because the check above uses >=,
            // the instant t+3s itself still counts as inside the window.
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // CheckReCall is asked about this sheet number in the sales ticket master table; a
                // non-null result means the bill was already generated, and the save stops here.
                var reRes = this._cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_ticket_master");
                if (reRes != null)
                {
                    // Code "-31" tells the caller the bill exists, and the existing number from
                    // reRes.Memo is given both in the message and as SheetNo in the response data.
                    return CommonDealReturnModel.Fail<object>(r, "-31", "单据已生成，单号" + reRes.Memo + "，请确认", new MaPrInsertTicketResp()
                    {
                        SheetNo = reRes.Memo
                    });
                }

                // The master row is deleted by the "sheetNo" column and inserted again, so a
                // retried save replaces the stored master row instead of adding another.
                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertSalesTicketMaster(req.Master);

                // Detail rows are deleted only when the request carries details; with a null or
                // empty Detail list the rows already stored for this sheet number are kept.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertSalesTicketDetail(item);
                    }
                }
                // With the ticket rows in place, the use-bill step runs for this sheet number and
                // the first table of its result is returned as one JObject.
                DataSet dsRes = this._salesDI.StockInsertUseBill(req.Master.SheetNo);
                return CommonDealReturnModel.Success<object>(r, dsRes.Tables[0].FirstOrDefaultToJObject(), null, 0, "成功");
            }
            catch (Exception e)
            {
                // A failure after the inserts does not undo the master or detail rows written so
                // far.
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<object>(r, "-9", e.Message, null);
            }
            finally
            {
                // ExpireDate is cleared before Exit, so the next caller for this sheet number that
                // acquires the lock finds no open window.
                lockobj.ExpireDate = null;
                System.Threading.Monitor.Exit(lockobj);
            }
        }
        #endregion

        #region StockGetReportBadBillList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetReportBadBillList
        public ReturnModel<DataTable> StockGetReportBadBillList(StockGetReportBadBillListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // The whole request object drives the bad-bill list query.
                DataSet dsRes = _salesDI.StockGetReportBadBillList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockGetReportBadBillInfo
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetReportBadBillInfo
        public ReturnModel<DataTable> StockGetReportBadBillInfo(StockGetReportBadBillInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Bad-bill details are fetched by sheet number only.
                DataSet dsRes = _salesDI.StockGetReportBadBillInfo(req.SheetNo);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockInsertReportBadBill
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockInsertReportBadBill
        public ReturnModel<object> StockInsertReportBadBill(StockInsertReportBadBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> r = new ReturnModel<object>();
            // Same lock-and-window scheme as the use-bill insert, keyed by req.Master.SheetNo.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            System.Threading.Monitor.Enter(lockobj);
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<object>(r, "-9", "3s内不能重复保存", null);
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // The duplicate check reads the same sales ticket master table as the use-bill
                // insert.
                var reRes = this._cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_ticket_master");
                if (reRes != null)
                {
                    return CommonDealReturnModel.Fail<object>(r, "-31", "单据已生成，单号" + reRes.Memo + "，请确认", new MaPrInsertTicketResp()
                    {
                        SheetNo = reRes.Memo
                    });
                }

                // Master and detail rows are staged in the same sales ticket tables that the
                // use-bill insert writes to.
                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertSalesTicketMaster(req.Master);

                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertSalesTicketDetail(item);
                    }
                }
                // Only this final call differs from the use-bill insert; it receives the sheet
                // number and its first table is returned as one JObject.
                DataSet dsRes = this._salesDI.StockInsertReportBadBill(req.Master.SheetNo);
                return CommonDealReturnModel.Success<object>(r, dsRes.Tables[0].FirstOrDefaultToJObject(), null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<object>(r, "-9", e.Message, null);
            }
            finally
            {
                // Clearing ExpireDate and exiting happen on every path after the window was set,
                // including the "-31" return.
                lockobj.ExpireDate = null;
                System.Threading.Monitor.Exit(lockobj);
            }
        }
        #endregion

        #region StockGetOtherBillList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetOtherBillList
        public ReturnModel<DataTable> StockGetOtherBillList(StockGetOtherBillListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // The whole request object drives the other-bill list query.
                DataSet dsRes = _salesDI.StockGetOtherBillList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockGetOtherBillInfo
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockGetOtherBillInfo
        public ReturnModel<DataTable> StockGetOtherBillInfo(StockGetOtherBillInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // Other-bill details are fetched by sheet number only.
                DataSet dsRes = _salesDI.StockGetOtherBillInfo(req.SheetNo);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockInsertOtherBill
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockInsertOtherBill
        public ReturnModel<object> StockInsertOtherBill(StockInsertOtherBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> r = new ReturnModel<object>();
            // Same per-sheet lock and 3-second window as the other two stock-bill inserts.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            System.Threading.Monitor.Enter(lockobj);
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<object>(r, "-9", "3s内不能重复保存", null);
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // The duplicate check again uses the sales ticket master table and returns "-31"
                // with the existing number when it finds a result.
                var reRes = this._cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_ticket_master");
                if (reRes != null)
                {
                    return CommonDealReturnModel.Fail<object>(r, "-31", "单据已生成，单号" + reRes.Memo + "，请确认", new MaPrInsertTicketResp()
                    {
                        SheetNo = reRes.Memo
                    });
                }

                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertSalesTicketMaster(req.Master);

                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertSalesTicketDetail(item);
                    }
                }
                // The other-bill step runs last, after master and detail rows for this sheet
                // number have been written.
                DataSet dsRes = this._salesDI.StockInsertOtherBill(req.Master.SheetNo);
                return CommonDealReturnModel.Success<object>(r, dsRes.Tables[0].FirstOrDefaultToJObject(), null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(this._sysLogChannel, e);
                return CommonDealReturnModel.Fail<object>(r, "-9", e.Message, null);
            }
            finally
            {
                // The window is reset and the lock released whether the save succeeded or failed.
                lockobj.ExpireDate = null;
                System.Threading.Monitor.Exit(lockobj);
            }
        }
        #endregion

        #region StockApproveBill
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockApproveBill
        public ReturnModel<string> StockApproveBill(StockApproveBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> r = new ReturnModel<string>();
            try
            {
                // The whole request goes to the data layer, and whatever StockApproveBill returns
                // is sent back as text through ToString.
                return CommonDealReturnModel.Success<string>(r, _salesDI.StockApproveBill(req).ToString(), null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<string>(r, "-9", e.Message, null);
            }
        }
        #endregion

        #region StockSheetBriefList
        //api/Merge/Cyravan.dll,out,Selrolio.BI.Cyravan.CyravanBI,StockSheetBriefList
        public ReturnModel<DataTable> StockSheetBriefList(StockSheetBriefListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> r = new ReturnModel<DataTable>();
            try
            {
                // The brief list is the first table of the result; any further tables are dropped.
                DataSet dsRes = _salesDI.StockSheetBriefList(req);
                return CommonDealReturnModel.Success<DataTable>(r, dsRes.Tables[0], null, 0, "成功");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<DataTable>(r, "-9", e.Message, null);
            }

        }
        #endregion

        #region Refund
        public ReturnModel<MaPrInsertPosSaleReResp> Refund1(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            // Returns success with Ret "1" without reading req or calling any data layer.
            return CommonDealReturnModel.Success(new ReturnModel<MaPrInsertPosSaleReResp>(), new MaPrInsertPosSaleReResp()
            {
                Ret = "1"
            }, 1, 0, "成功");
        }
        #endregion
    }
}
