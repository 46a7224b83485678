/*
 * Business-layer methods that wrap data-access calls for special prices, customer wholesale price
 * classes, login systems, branches, receiving notes, requests, returns, delivery sheets and
 * purchase orders. Nearly every method follows one pattern: build an empty typed ReturnModel, call
 * one of the class's DI objects with fields taken from the request, and hand the result to
 * CommonDealReturnModel.Success. Any exception inside the try is logged to _sysLogChannel and
 * returned through Fail with code "-9". The three Insert methods also serialize work per sheet
 * number through a lock object. For each, they check whether the sheet was already generated,
 * stage master and detail rows, and then make a final generating call keyed by the sheet number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;

using Selrolio.DI.Cyravan;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;


namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 获取特价
        /// </summary>
        public ReturnModel<List<MaPrGetSpecPriceResp>> GetSpecPrice(MaPrGetSpecPriceReq req, bool isWcfDuplex = false)
        {
            // The container is created before the try so that both the Success and the Fail path
            // fill the same typed object; every method below repeats this.
            var retModel = new ReturnModel<List<MaPrGetSpecPriceResp>>();
            try
            {
                // Only BranchNo is read from the request. A null req throws inside the try and
                // comes back as a "-9" failure rather than an exception.
                var result = _itemDI.GetSpecPrice(req.BranchNo);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                // Logging happens before the failure model is built, so the full exception is kept
                // in the log while the caller receives only its message.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取客户批发价类别
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetCustomerPifaPriceClassListResp>> GetCustomerPifaPriceClassList(MaPrGetCustomerPifaPriceClassListReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<List<MaPrGetCustomerPifaPriceClassListResp>>();

            try
            {
                // Unlike most methods here, the whole request object is forwarded, so any
                // filtering is done by the DI call.
                var result = _personDI.GetCustomerPifaPriceClassList(req);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 审核出库单
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> ApproveSales(MaPrApproveSalesReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<string>();
            try
            {
                // The operator id and sheet number identify the approval. The DI result's
                // ToString() becomes the string payload, whatever its type.
                var result = _salesDI.ApproveSales(req.OperId, req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 审核退货单
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> ApproveSalesReturn(MaPrApproveSalesReturnReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<string>();
            try
            {
                var result = _salesDI.ApproveSalesReturn(req.OperId, req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取登陆系统信息
        /// </summary>
        /// <returns></returns>
        public ReturnModel<DataTable> GetSystemList(MaPrGetSystemListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                var result = _basisDI.GetSystemList(req);
                // The null-conditional operator passes null to Success when no DataSet comes back.
                // Only the first table is returned. An empty table collection makes the indexer
                // throw, and the catch turns that into a "-9" failure.
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        public ReturnModel<List<MaPrGetBranchListQueryResp>> GetBranchListQuery(MaPrGetBranchListQueryWXReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<List<MaPrGetBranchListQueryResp>>();
            try
            {
                // Five request fields are unpacked positionally. Their order must match the DI
                // method's parameter order, because a swap of same-typed arguments would still
                // compile.
                List<MaPrGetBranchListQueryResp> result = _basisDI.GetBranchListQuery(req.OperId, req.SheetType, req.ColumnType, req.BranchNo, req.DeliveryFlag);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 废弃销售单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> DiscardSalesOrder(MaPrDiscardSalesOrderReq req , bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<string>();
            try
            {
                // Discarding is keyed by operator and sheet number, as approval is, and the DI
                // result is stringified the same way.
                var result = _salesDI.DiscardSalesOrder(req.OperId, req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取收款单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetReceivingNoteList(MaPrGetReceivingNoteListReq req , bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // Seven filters are forwarded in a fixed order: date range, operator, supplier,
                // branch, sheet number and item id.
                var result = _salesDI.GetReceivingNoteList(req.BeginDate, req.EndDate, req.OperId, req.SupNo, req.BranchNo, req.SheetNo, req.ItemId);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取要货单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetRequestList(MaPrGetRequestListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // The request is forwarded whole, and only the first result table is returned.
                var result = _salesDI.GetRequestList(req);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生成出库单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertReceivingNoteResp> InsertReceivingNote(MaPrInsertReceivingNoteReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertReceivingNoteResp> retModel = new ReturnModel<MaPrInsertReceivingNoteResp>();
            // GetLock is keyed by the sheet number, so Monitor.Enter blocks only callers saving
            // the same sheet. Saves of different sheets run in parallel, as long as GetLock hands
            // out different objects per key.
            var lockHelper = Lib.Helper.LockHelper.GetLock(req.Master.SheetNo);
            System.Threading.Monitor.Enter(lockHelper);
            // ExpireDate is nullable (it is set to null below). A lifted comparison with null is
            // false, so a fresh lock lets the save proceed. For example, if ExpireDate is T+3s and
            // another holder checks at T+1s, the comparison is true and the "-9" duplicate-save
            // message is returned.
            if (lockHelper.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail(retModel, "-9", "3s内不能重复保存");
            }
            // The three-second window starts only after the check passes. It is stored on the
            // shared lock object so other callers of the same sheet see it.
            lockHelper.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                //先检查是否已经上传单据
                UpFlagStatusResp loUpFlagStatus = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_receiving_note_master");
                // A non-null status means the sheet was already generated. Its Memo is used both
                // in the "-31" message and as the response SheetNo, so the caller learns the
                // existing number instead of creating a second sheet.
                if (loUpFlagStatus != null)
                {
                    return CommonDealReturnModel.Fail(retModel, "-31", "单据已生成，单号" + loUpFlagStatus.Memo + "，请确认", new MaPrInsertReceivingNoteResp() { SheetNo = loUpFlagStatus.Memo });
                }
                // Existing master rows for this sheet are deleted before inserting, so a retried
                // save replaces staged data rather than duplicating it. This runs only after
                // CheckReCall has ruled out an already generated sheet.
                _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertReceivingNoteMaster(req.Master);

                // Detail rows are cleared and reinserted only when details are supplied. A null or
                // empty list leaves any earlier detail rows for the sheet untouched.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var loMaTReceivingNoteDetail in req.Detail)
                    {
                        // Details are inserted one call at a time. If one call throws, the rest
                        // are skipped and the catch returns "-9", with the master already written.
                        _salesDI.InsertReceivingNoteDetail(loMaTReceivingNoteDetail);
                    }
                }

                // The generating call receives only the sheet number, so it depends on the staged
                // master and detail rows written above. A null list or an empty list both yield a
                // null payload that is still reported through Success.
                var result = _salesDI.InsertReceivingNote(req.Master.SheetNo)?.FirstOrDefault();
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
            finally
            {
                // The finally also runs for the "-31" and "-9" returns inside the try. It clears
                // ExpireDate and releases the monitor, so the next caller for this sheet finds a
                // null date and is not rejected.
                lockHelper.ExpireDate = null;
                System.Threading.Monitor.Exit(lockHelper);
            }
        }

        /// <summary>
        /// 生成要货单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertRequestResp> InsertRequest(MaPrInsertRequestReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertRequestResp> retModel = new ReturnModel<MaPrInsertRequestResp>();
            // This uses the same per-sheet lock and three-second window as InsertReceivingNote,
            // keyed by the request's sheet number.
            var lockHelper = Lib.Helper.LockHelper.GetLock(req.Master.SheetNo);
            System.Threading.Monitor.Enter(lockHelper);
            if (lockHelper.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail(retModel, "-9", "3s内不能重复保存");
            }
            lockHelper.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                // The same already-generated check is made, this time against the request master
                // table, with a "-31" result carrying the existing sheet number.
                UpFlagStatusResp loUpFlagStatus = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_request_master");
                if (loUpFlagStatus != null)
                {
                    return CommonDealReturnModel.Fail(retModel, "-31", "单据已生成，单号" + loUpFlagStatus.Memo + "，请确认", new MaPrInsertRequestResp() { SheetNo = loUpFlagStatus.Memo });
                }
                // The request master is replaced by delete-then-insert, and details follow the
                // same supplied-only rule as receiving notes.
                _cyravanDI.DeleteRowByColumn("ma_t_request_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertRequestMaster(req.Master);

                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_request_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var loMaTRequestDetailReq in req.Detail)
                    {
                        _salesDI.InsertRequestDetail(loMaTRequestDetailReq);
                    }
                }

                // The final request-generating call reads the staged rows by sheet number. Its
                // first element, or null, becomes the payload.
                var result = _salesDI.InsertRequest(req.Master.SheetNo)?.FirstOrDefault();
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);

            }
            finally
            {
                lockHelper.ExpireDate = null;
                System.Threading.Monitor.Exit(lockHelper);
            }
        }

        public ReturnModel<List< MaPrGetReceivingNoteInfoResp>> GetReceivingNoteInfo(MaPrGetReceivingNoteInfoReq req, bool isWcfDuplex = false)
        {
            // The list type is returned as-is from the DI call, with no DataTable conversion, so a
            // null list reaches Success unchanged.
            ReturnModel<List<MaPrGetReceivingNoteInfoResp>> retModel = new ReturnModel<List< MaPrGetReceivingNoteInfoResp>>();
            try
            {
                var result = _salesDI.GetReceivingNoteInfo(req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 配送单单号列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrDsSheetListResp>> DsSheetList(MaPrDsSheetListReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<List<MaPrDsSheetListResp>>();
            try
            {
                // AsFrom and AsTo bound the sheet list for the given operator, and are forwarded
                // in that order after AsOperNo.
                var result = _salesDI.DsSheetList(req.AsOperNo, req.AsFrom, req.AsTo);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取配送单信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetDeliveryMasterResp>> GetDeliveryMaster(MaPrGetDeliveryMasterReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<List<MaPrGetDeliveryMasterResp>>();
            try
            {
                // Delivery masters are filtered by approval date and branch only.
                var result = _salesDI.GetDeliveryMaster(req.ApproveDate, req.BranchNo);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取采购订单列表查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetPurchaseOrderOrilist(MaPrGetPurchaseOrderOrilistReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // Four filters are passed: date range, operator and supplier. No branch filter
                // exists for this query.
                var result = _salesDI.GetPurchaseOrderOriList(req.BeginDate, req.EndDate, req.OperId, req.SupNo);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 审核要货单
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<string> ApproveRequest(MaPrApproveRequestReq req, bool isWcfDuplex = false)
        {
            var retModel = new ReturnModel<string>();
            try
            {
                // Unlike the other approve methods, the DI result is passed to Success directly,
                // without ToString(), because the payload is already declared as string.
                var result = _salesDI.ApproveRequest(req.OperId, req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取退货单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetReceivingReturnList(MaPrGetReceivingReturnListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // The whole request is forwarded, and only the first table of the returned DataSet
                // is exposed.
                var result = _salesDI.GetReceivingReturnList(req);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取退货单详细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetReceivingReturnInfo(MaPrGetReceivingReturnInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // The lookup is by sheet number alone, and the first table is returned.
                var result = _salesDI.GetReceivingReturnInfo(req.SheetNo);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 保存退货单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertReceivingReturnResp> InsertReceivingReturn(MaPrInsertReceivingReturnReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertReceivingReturnResp> retModel = new ReturnModel<MaPrInsertReceivingReturnResp>();
            // The lock, three-second window and finally cleanup work exactly as in the other two
            // Insert methods, here for return sheets.
            var lockHelper = Lib.Helper.LockHelper.GetLock(req.Master.SheetNo);
            System.Threading.Monitor.Enter(lockHelper);
            if (lockHelper.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail(retModel, "-9", "3s内不能重复保存");
            }
            lockHelper.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                // Return sheets are checked against the return master table before any rows are
                // deleted.
                UpFlagStatusResp loUpFlagStatus = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_receiving_return_master");
                if (loUpFlagStatus != null)
                {
                    return CommonDealReturnModel.Fail(retModel, "-31", "单据已生成，单号" + loUpFlagStatus.Memo + "，请确认", new MaPrInsertReceivingReturnResp() { SheetNo = loUpFlagStatus.Memo });
                }

                // Return master rows are replaced by delete-then-insert. Detail rows are replaced
                // only when details are supplied.
                _cyravanDI.DeleteRowByColumn("ma_t_receiving_return_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertReceivingReturnMaster(req.Master);

                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_receiving_return_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var loMaTReceivingReturnDetailReq in req.Detail)
                    {
                        _salesDI.InsertReceivingReturnDetail(loMaTReceivingReturnDetailReq);
                    }
                }
                // The generating call for returns reads the staged rows by sheet number and yields
                // the first element or null.
                var result = _salesDI.InsertReceivingReturn(req.Master.SheetNo)?.FirstOrDefault();
                return CommonDealReturnModel.Success(retModel, result);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);

            }
            finally
            {
                lockHelper.ExpireDate = null;
                System.Threading.Monitor.Exit(lockHelper);
            }
        }

        /// <summary>
        /// 查询要货单基本信息，明细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetRequestInfo(MaPrGetRequestInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> retModel = new ReturnModel<DataTable>();
            try
            {
                // SheetType is passed along with the sheet number. Only Tables[0] reaches the
                // caller, so any further tables in the DataSet are not returned.
                var result = _salesDI.GetRequestInfo(req.SheetNo, req.SheetType);
                return CommonDealReturnModel.Success(retModel, result?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(retModel, "-9", ex.Message);
            }
        }
    }
}
