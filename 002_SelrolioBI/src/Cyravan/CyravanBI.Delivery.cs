/*
 * Exposes purchase, transfer, requisition, delivery, receiving, stocktake and pricing operations
 * as thin wrappers over the _salesDI, _cyravanDI and _itemDI data layers. Most methods follow one
 * shape: call a data-layer method inside try, pass the result to CommonDealReturnModel.Success,
 * and on any exception log it to _sysLogChannel and return CommonDealReturnModel.Fail with code
 * "-9" and the exception message. Queries that come back with a table set hand on only its first
 * table. The two insert methods add a per-sheet-number lock, a three-second repeat guard and a
 * check for an already generated sheet, then delete and rewrite master and detail rows before a
 * final insert call. The isWcfDuplex flag affects only the delivery-class price query, where it
 * picks which configured query count is used.
 */
using Selrolio.DI.Cyravan;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Lib;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 5 采购相关


        /// <summary>
        /// Hands the request unchanged to the sales layer and wraps the list it returns; nothing is
        /// filtered or reshaped here.
        /// </summary>
        public ReturnModel<List<MaPrGetPurchaseOrderInfoResp>> GetPurchaseOrderInfo(MaPrGetPurchaseOrderInfoReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<List<MaPrGetPurchaseOrderInfoResp>>();

            try
            {
                var ret = _salesDI.GetPurchaseOrderInfo(req);
                return
                   CommonDealReturnModel.Success<List<MaPrGetPurchaseOrderInfoResp>>(ent, ret, null);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetPurchaseOrderInfoResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        #endregion


        #region 14 调拨

        /// <summary>
        /// ma.pr.insert.transfer.out
        /// </summary>
        public ReturnModel<MaPrInsertTransferOutResp> InsertTransferOut(MaPrInsertTransferOutReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<MaPrInsertTransferOutResp>();
            // A lock object is fetched per master sheet number and Monitor serializes saves
            // holding it; req.Master is read before the try block, so a null master throws out of
            // the method without being logged.
            var lockKey = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockKey);
            // ExpireDate is nullable, since it is set to null in finally, so this comparison is
            // false while no expiry is set and the save goes on; it is true only when an expiry
            // still lies in the future, and the request is then refused as a repeat save within
            // three seconds.
            if (lockKey.ExpireDate >= DateTime.Now)
            {
                // The monitor has to be released by hand here, because this return comes before
                // the try block whose finally would otherwise release it.
                Monitor.Exit(lockKey);
                return
                    CommonDealReturnModel.Fail<MaPrInsertTransferOutResp>(ent, "-9", "3s内不能重复保存",
                        null);
            }
            // Marks the key busy until three seconds from now; a save entering at time T sets the
            // expiry to T plus 3 seconds, and the finally block clears it again.
            lockKey.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // CheckReCall looks for this sheet number against the transfer-out master table; a
                // non-null answer means a sheet was already generated, and its Memo, that sheet's
                // number, is returned in the message and as SheetNo with code "-31". This return
                // still passes through finally, so the expiry is cleared and the monitor released.
                var upFlagStatusResp = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_transfer_out_master");

                if (upFlagStatusResp != null)
                    return
                        CommonDealReturnModel.Fail<MaPrInsertTransferOutResp>(ent, "-31", "单据已生成，单号" + upFlagStatusResp.Memo + "，请确认",
                            new MaPrInsertTransferOutResp() { SheetNo = upFlagStatusResp.Memo });


                // Any stored master row with this sheet number is deleted first, so a resubmission
                // replaces the master instead of adding a second row.
                _cyravanDI.DeleteRowByColumn("ma_t_transfer_out_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertTransferOutMaster(req.Master);



                // Stored detail rows are cleared and rewritten only when the request carries at
                // least one detail; with a null or empty list the existing details for this sheet
                // number are left as they were.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_transfer_out_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        // Details are written one at a time in request order, after the master
                        // row.
                        _salesDI.InsertTransferOutDetail(item);
                    }
                }




                // With master and details stored, InsertTransferOut runs on the sheet number; its
                // first row, or null when it returns null or no rows, goes to Success. Success's
                // return value is not used here; ent itself is returned after finally.
                CommonDealReturnModel.Success(ent, _salesDI.InsertTransferOut(req.Master.SheetNo)?.FirstOrDefault());

            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return
                    CommonDealReturnModel.Fail<MaPrInsertTransferOutResp>(ent, "-9", e.Message,
                        null);
            }
            finally
            {
                // The expiry is cleared before the monitor is released, so a caller waiting on the
                // same key finds it null and proceeds.
                lockKey.ExpireDate = null;
                Monitor.Exit(lockKey);
            }

            return ent;
        }

        #endregion

        #region 领用单
        /// <summary>
        /// Queries by begin date, end date and operator id. Only the first table of the result is
        /// returned, or null when the result is null; indexing a result that has no tables throws
        /// and is reported as "-9".
        /// </summary>
        public ReturnModel<DataTable> GetRequestOrilist(MaPrGetRequestOrilistReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                var dt = _salesDI.GetRequestOriList( req.BeginDate, req.EndDate,  req.OperId);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }
        #endregion

        #region 送货单

        /// <summary>
        /// Unlike the neighbouring list queries, which pass single fields, this passes the whole
        /// request to the sales layer, then returns the first table as above.
        /// </summary>
        public ReturnModel<DataTable> GetDeliveryList(MaPrGetDeliveryListReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                var dt = _salesDI.GetDeliveryList(req);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Looks up a single delivery by sheet number and returns the first table of the result.
        /// </summary>
        public ReturnModel<DataTable> GetDeliveryInfo(MaPrGetDeliveryInfoReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                var dt = _salesDI.GetDeliveryInfo(req.SheetNo);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// 查验入库单原始单据列表
        /// </summary>
        public ReturnModel<DataTable> GetReceivingNoteOrilist(MaPrGetReceivingNoteOrilistReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<DataTable>();
            try
            {
                // The supplier number narrows the query on top of the date range and operator.
                var dt = _salesDI.GetReceivingNoteOriList(req.BeginDate, req.EndDate, req.OperId, req.SupNo);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Returns the typed list for one sheet number, wrapped in the same success and "-9"
        /// failure pattern.
        /// </summary>
        public ReturnModel<List<MaPrGetReceivingNoteOriinfoResp>> GetReceivingNoteOriinfo(MaPrGetReceivingNoteOriinfoReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<List<MaPrGetReceivingNoteOriinfoResp>>();

            try
            {
                var ret = _salesDI.GetReceivingNoteOriInfo(req.SheetNo);
                return
                    CommonDealReturnModel.Success<List<MaPrGetReceivingNoteOriinfoResp>>(ent, ret, null);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetReceivingNoteOriinfoResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Approves by operator and sheet number; whatever the sales layer returns is turned into
        /// its string form, so callers always receive the outcome as text.
        /// </summary>
        public ReturnModel<string> ApproveReceivingNote(MaPrApproveReceivingNoteReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<string>();


            try
            {
                return
                        CommonDealReturnModel.Success(ent, _salesDI.ApproveReceivingNote(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Same approval pattern as above, applied to a receiving return sheet.
        /// </summary>
        public ReturnModel<string> ApproveReceivingReturn(MaPrApproveReceivingReturnReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<string>();


            try
            {
                return
                        CommonDealReturnModel.Success(ent, _salesDI.ApproveReceivingReturn(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Same approval pattern, applied to a delivery sheet.
        /// </summary>
        public ReturnModel<string> ApproveDelivery(MaPrApproveDeliveryReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<string>();


            try
            {
                return
                        CommonDealReturnModel.Success(ent, _salesDI.ApproveDelivery(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail(ent, "-9", e.Message,
                        null);
            }

        }

        public ReturnModel<DataTable> GetDeliveryOrilist(MaPrGetDeliveryOrilistReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                // Filters by date range and operator only, with no supplier or branch.
                var dt = _salesDI.GetDeliveryOriList(req.BeginDate, req.EndDate, req.OperId);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Returns the typed list for one sheet number.
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReceivingInfoResp>> GetDeliveryReceivingInfo(MaPrGetDeliveryReceivingInfoReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<List<MaPrGetDeliveryReceivingInfoResp>>();

            try
            {
                var ret = _salesDI.GetDeliveryReceivingInfo(req.SheetNo);
                return
                    CommonDealReturnModel.Success<List<MaPrGetDeliveryReceivingInfoResp>>(ent, ret, null);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetDeliveryReceivingInfoResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        public ReturnModel<DataTable> GetDeliveryReceivingList(MaPrGetDeliveryReceivingListReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                // The branch number is passed as a fourth filter after the date range and
                // operator.
                var dt = _salesDI.GetDeliveryReceivingList(req.BeginDate, req.EndDate, req.OperId, req.BranchNo);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// Approval outcome is returned as the string form of the sales layer's result.
        /// </summary>
        public ReturnModel<string> ApproveDeliveryReceiving(MaPrApproveDeliveryReceivingReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<string>();


            try
            {
                return
                        CommonDealReturnModel.Success(ent, _salesDI.ApproveDeliveryReceiving(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail(ent, "-9", e.Message,
                        null);
            }

        }
        /// <summary>
        /// ma.pr.insert.delivery.receiving
        /// </summary>
        public ReturnModel<MaPrInsertDeliveryReceivingResp> InsertDeliveryReceiving(MaPrInsertDeliveryReceivingReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<MaPrInsertDeliveryReceivingResp>();
            // Follows the same lock, repeat guard, already-generated check and
            // delete-then-reinsert sequence as InsertTransferOut, but against the delivery
            // receiving master and detail tables.
            var lockKey = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockKey);
            if (lockKey.ExpireDate >= DateTime.Now)
            {
                Monitor.Exit(lockKey);
                return
                    CommonDealReturnModel.Fail<MaPrInsertDeliveryReceivingResp>(ent, "-9", "3s内不能重复保存",
                        null);
            }
            lockKey.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // The already-generated check runs against the delivery receiving master table; a
                // hit returns "-31" with the existing sheet number in Memo.
                var upFlagStatusResp = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_delivery_receiving_master");

                if (upFlagStatusResp != null)
                    return
                        CommonDealReturnModel.Fail<MaPrInsertDeliveryReceivingResp>(ent, "-31", "单据已生成，单号" + upFlagStatusResp.Memo + "，请确认",
                            new MaPrInsertDeliveryReceivingResp() { SheetNo = upFlagStatusResp.Memo });


                // The master row for this sheet number is deleted before the new one is inserted,
                // so repeat saves replace it.
                _cyravanDI.DeleteRowByColumn("ma_t_delivery_receiving_master", "sheetNo", req.Master.SheetNo);
                _salesDI.InsertDeliveryReceivingMaster(req.Master);



                // Detail rows are replaced only when the request has details; a null or empty list
                // keeps the stored ones.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_delivery_receiving_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertDeliveryReceivingDetail(item);
                    }
                }




                // The final insert's first row, or null, goes to Success, and ent is returned
                // after the finally block has cleared the lock.
                CommonDealReturnModel.Success(ent, _salesDI.InsertDeliveryReceiving(req.Master.SheetNo)?.FirstOrDefault());

            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return
                    CommonDealReturnModel.Fail<MaPrInsertDeliveryReceivingResp>(ent, "-9", e.Message,
                        null);
            }
            finally
            {
                lockKey.ExpireDate = null;
                Monitor.Exit(lockKey);
            }

            return ent;
        }
        #endregion


        #region 盘点

        public ReturnModel<List<MaPrGetCheckInitResp>> GetCheckInit(MaPrGetCheckInitReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<List<MaPrGetCheckInitResp>>();

            try
            {
                // Fetches stocktake starting data by operator and check number.
                var ret = _salesDI.GetCheckInit(req.OperId, req.CheckNo);
                return
                    CommonDealReturnModel.Success<List<MaPrGetCheckInitResp>>(ent, ret, null);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetCheckInitResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        #endregion




        #region  门店调库
        public ReturnModel<List<MaPrGetTransferoutInfoResp>> GetTransferoutInfo(MaPrGetTransferoutInfoReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<List<MaPrGetTransferoutInfoResp>>();

            try
            {
                // Fetches the detail list for one transfer sheet number.
                var ret = _salesDI.GetTransferoutInfo(req.SheetNo);
              

                return
                    CommonDealReturnModel.Success<List<MaPrGetTransferoutInfoResp>>(ent, ret, null);
            

            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetTransferoutInfoResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        public ReturnModel<DataTable> GetTransferoutList(MaPrGetTransferoutListReq req, bool isWcfDuplex = false)
        {


            var ent = new ReturnModel<DataTable>();
            try
            {
                // Filters by date range, operator, both branch ids, sheet type and sheet number,
                // passed in that order.
                var dt = _salesDI.GetTransferoutList(req.BeginDate, req.EndDate, req.OperId,req.BranchId,req.BranchIdDb,req.SheetType,req.SheetNo);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// 调拨单原始单据列表
        /// </summary>
        public ReturnModel<DataTable> GetTransferoutOrilist(MaPrGetTransferoutOrilistReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<DataTable>();
            try
            {
                // Filters by date range and operator only.
                var dt = _salesDI.GetTransferoutOrilist(req.BeginDate, req.EndDate, req.OperId);
                return
                        CommonDealReturnModel.Success<DataTable>(ent, dt?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<DataTable>(ent, "-9", e.Message,
                        null);
            }

        }

        public ReturnModel<string> ApproveTransferout(MaPrApproveTransferoutReq req, bool isWcfDuplex = false)
        {

            var ent = new ReturnModel<string>();


            try
            {
                // Approval outcome is returned as a string, as in the other approve methods.
                return
                        CommonDealReturnModel.Success(ent, _salesDI.ApproveTransferout(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail(ent, "-9", e.Message,
                        null);
            }

        }
        #endregion


        #region 价格管理

     

        /// <summary>
        /// 更新商品自定义价格
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryspecPriceResp>> GetDeliveryspecPrice(MaPrGetDeliveryspecPriceReq req, bool isWcfDuplex = false)
        {
            var ent = new ReturnModel<List<MaPrGetDeliveryspecPriceResp>>();

            try
            {
                // Passes the row version and branch id; the returned list is handed back
                // unchanged.
                var ret = _salesDI.GetItemDeliverySpecPriceList(req.RowVersion, req.BranchId);
              

                return
                    CommonDealReturnModel.Success<List<MaPrGetDeliveryspecPriceResp>>(ent, ret, null);


            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetDeliveryspecPriceResp>>(ent, "-9", e.Message,
                        null);
            }

        }

        /// <summary>
        /// 更新商品配送级别定价
        /// </summary>
        public ReturnModel<List<MaPrGetItemdeliveryclasspriceListResp>> GetItemdeliveryclasspriceList(MaPrGetItemdeliveryclasspriceListReq req, bool isWcfDuplex = false)
        {
            // Overrides any QueryCount sent by the caller with a configured limit: the cloud
            // setting when isWcfDuplex is true, otherwise the middleware setting. The
            // configuration is read before the try block, so a failure here is not logged or
            // turned into a "-9" result.
            if (isWcfDuplex)
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            }
            var ent = new ReturnModel<List<MaPrGetItemdeliveryclasspriceListResp>>();
            try
            {

                // Uses the item data layer rather than the sales layer, passing the filters
                // together with the query count chosen above.
                var ret = _itemDI.GetItemdeliveryclasspriceList(req.RowVersion, req.ItemId, req.ClassId, req.SysClass,
                    req.QueryCount, req.DClassId
                  );
               

                return
                    CommonDealReturnModel.Success<List<MaPrGetItemdeliveryclasspriceListResp>>(ent, ret,
                        null);
               

            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel,e);
                return
                    CommonDealReturnModel.Fail<List<MaPrGetItemdeliveryclasspriceListResp>>(ent, "-9", e.Message,
                        null);
            }

        }



        #endregion


    }
}
