/*
 * Handles the stocktaking, direct transfer-in, fast stocktaking, supplier and print-code sheet
 * requests of CyravanBI by handing each request to a data-access object (_itemDI, _salesDI,
 * _personDI, _basisDI, _cyravanDI) and wrapping its result in a ReturnModel. Query methods pass
 * request fields straight through. Any exception raised inside their try block is logged to
 * _sysLogChannel and turned into a failure with code "-9" and the exception message. The four save
 * methods share one sequence under a lock object obtained for the sheet number: a timed duplicate
 * check on ExpireDate, a CheckReCall lookup that ends in code "-31", deletion then insertion of
 * master and detail rows, and a final call keyed by the sheet number whose first row becomes the
 * response. The isWcfDuplex flag changes behaviour only in GetItemdeliverypriceList.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Selrolio.BI.Cyravan
{
    /// <summary>
    /// dwt中间件业务实现类
    /// </summary>
    public partial class CyravanBI : BaseBI
    {
        #region 4.1 配送商品批价查询接口 +ReturnModel<List<MaPrGetItemdeliverypriceListResp>> GetItemdeliverypriceList(MaPrGetItemdeliverypriceListReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.1 配送商品批价查询接口
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>获取到的配送商品批价查询结果</returns>
        public ReturnModel<List<MaPrGetItemdeliverypriceListResp>> GetItemdeliverypriceList(MaPrGetItemdeliverypriceListReq req, bool isWcfDuplex = false)
        {
            // Whatever QueryCount the caller sent is overwritten here, so the row limit always
            // comes from the customer configuration: the cloud count when the call arrives over
            // the duplex channel, the middleware count otherwise.
            if (isWcfDuplex)
            {
                // The config read sits before the try block, so an exception from GetCustConfig is
                // not logged or converted to a "-9" result by this method; it propagates to the
                // caller.
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            }
            ReturnModel<List<MaPrGetItemdeliverypriceListResp>> ret = new ReturnModel<List<MaPrGetItemdeliverypriceListResp>>();
            try
            {
                // The row-version, item, branch and delivery-branch filters and the configured
                // count are passed positionally; swapping the two branch ids would silently query
                // the wrong direction.
                return CommonDealReturnModel.Success(ret,
                    _itemDI.GetItemdeliverypriceList(req.RowVersion, req.ItemId, req.BranchId, req.DBranchId, req.QueryCount));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                // Failures carry code "-9", the exception message and a null payload; the same
                // code is used by the save methods for duplicate-save rejections, so callers can
                // only tell them apart by message.
                return CommonDealReturnModel.Fail<List<MaPrGetItemdeliverypriceListResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.2 保存盘点单接口 ReturnModel<MaPrInsertStocktakingResp> InsertStocktaking(MaPrInsertStocktakingReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.2 保存盘点单接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<MaPrInsertStocktakingResp></returns>
        public ReturnModel<MaPrInsertStocktakingResp> InsertStocktaking(MaPrInsertStocktakingReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertStocktakingResp> ret = new ReturnModel<MaPrInsertStocktakingResp>();
            // req.Master is dereferenced before the try block, so a null req or Master throws out
            // of the method instead of producing a "-9" result.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            // C# lock serializes callers that hold the same lockObj, so two saves of one sheet
            // number can only overlap if LockHelper hands them different objects.
            lock (lockObj)
            {
                // ExpireDate is compared as a nullable time: null compares false and lets the save
                // through, while a time still in the future rejects it. Example: a mark set at t
                // expires at t+3s, so a check at t+2s fails and one at t+4s passes.
                if (lockObj.ExpireDate >= DateTime.Now)
                {
                    // This return sits outside the try block, so the finally below does not run
                    // and the ExpireDate held by the other caller is left in place.
                    return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(ret, "-9", "3s内不能重复保存");
                }

                // The three-second mark is set before any database work so that the check above
                // sees it while this save is running.
                lockObj.ExpireDate = DateTime.Now.AddSeconds(3);
                try
                {
                    // CheckReCall looks up the sheet number against the stocktaking master table;
                    // a non-null answer means the sheet was already produced, and its Memo holds
                    // the resulting sheet number.
                    UpFlagStatusResp upFlag = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_stocktaking_master");
                    if (upFlag != null)
                    {
                        // Code "-31" returns the existing sheet number both in the message and in
                        // the SheetNo of the payload, so the client can link to it instead of
                        // saving again. The finally still clears ExpireDate on this path.
                        return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(ret, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrInsertStocktakingResp() { SheetNo = upFlag.Memo });
                    }
                    // Deleting by sheet number before inserting makes a repeated save replace the
                    // earlier master row rather than add a second one.
                    _cyravanDI.DeleteRowByColumn("ma_t_stocktaking_master", "sheetNo", req.Master.SheetNo);
                    _salesDI.InsertStocktakingMaster(req.Master);
                    // Old detail rows are removed only when new details are supplied; with a null
                    // or empty Detail list, any detail rows already stored under this sheet number
                    // stay as they are.
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        _cyravanDI.DeleteRowByColumn("ma_t_stocktaking_detail", "sheetNo", req.Master.SheetNo);
                        // The whole detail list is passed in one call, unlike the transfer-in and
                        // print-code saves that insert item by item.
                        _salesDI.InsertStocktakingDetail(req.Detail);
                    }

                    // The final call runs after master and details are stored and is keyed only by
                    // the sheet number; ?.FirstOrDefault yields null when it returns null or no
                    // rows, and that null becomes the success payload.
                    return CommonDealReturnModel.Success(ret, _salesDI.InsertStocktaking(req.Master.SheetNo)?.FirstOrDefault());
                }
                catch (Exception e)
                {
                    SysLogHelper.Error(_sysLogChannel, e);
                    // Any exception from the lookup, deletes or inserts lands here; rows written
                    // before the failure are not removed by this method.
                    return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(ret, "-9", e.Message, null);
                }
                finally
                {
                    // Clearing ExpireDate on every path through the try (success, "-31" or
                    // exception) limits the mark to the duration of this save; the three seconds
                    // only matter if the finally never runs.
                    lockObj.ExpireDate = null;
                }
            }
        }
        #endregion

        #region 4.3 盘点单查询接口 ReturnModel<List<MaPrGetStocktakingListResp>> GetStocktakingList(MaPrGetStocktakingListReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.3 盘点单查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetStocktakingListResp>></returns>
        public ReturnModel<List<MaPrGetStocktakingListResp>> GetStocktakingList(MaPrGetStocktakingListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetStocktakingListResp>> ret = new ReturnModel<List<MaPrGetStocktakingListResp>>();
            try
            {
                // The whole request object is passed on, so filtering is decided entirely by
                // _salesDI.GetStocktakingList.
                return CommonDealReturnModel.Success(ret, _salesDI.GetStocktakingList(req));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetStocktakingListResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.4 盘点单详情查询接口 ReturnModel<List<MaPrGetStocktakingInfoResp>> GetStocktakingInfo(MaPrGetStocktakingInfoReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.4 盘点单详情查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetStocktakingInfoResp>></returns>
        public ReturnModel<List<MaPrGetStocktakingInfoResp>> GetStocktakingInfo(MaPrGetStocktakingInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetStocktakingInfoResp>> ret = new ReturnModel<List<MaPrGetStocktakingInfoResp>>();
            try
            {
                // Only the sheet number is used; other request fields are ignored.
                return CommonDealReturnModel.Success(ret, _salesDI.GetStocktakingInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetStocktakingInfoResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.5 保存直接调拨单接口 ReturnModel<MaPrInsertTransferInResp> InsertTransferIn(MaPrInsertTransferInReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.5 保存直接调拨单接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<MaPrInsertTransferInResp></returns>
        public ReturnModel<MaPrInsertTransferInResp> InsertTransferIn(MaPrInsertTransferInReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertTransferInResp> ret = new ReturnModel<MaPrInsertTransferInResp>();
            // Same lock-and-expiry sequence as InsertStocktaking, keyed by the transfer-in sheet
            // number.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            lock (lockObj)
            {
                if (lockObj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertTransferInResp>(ret, "-9", "3s内不能重复保存");
                }

                lockObj.ExpireDate = DateTime.Now.AddSeconds(3);
                try
                {
                    // Duplicate detection checks the transfer-in master table; a hit returns "-31"
                    // with the existing sheet number from Memo.
                    UpFlagStatusResp upFlag = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_transfer_in_master");
                    if (upFlag != null)
                    {
                        return CommonDealReturnModel.Fail<MaPrInsertTransferInResp>(ret, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrInsertTransferInResp() { SheetNo = upFlag.Memo });
                    }
                    _cyravanDI.DeleteRowByColumn("ma_t_transfer_in_master", "sheetNo", req.Master.SheetNo);
                    // The master row is written first, after removing any earlier row with the
                    // same sheet number.
                    _salesDI.InsertTransferInMaster(req.Master);
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        _cyravanDI.DeleteRowByColumn("ma_t_transfer_in_detail", "sheetNo", req.Master.SheetNo);
                        // Details are inserted one call per item, so an exception on item n leaves
                        // items before it stored and skips the rest; the catch below then returns
                        // "-9".
                        foreach (var item in req.Detail)
                        {
                            _salesDI.InsertTransferInDetail(item);
                        }
                    }

                    // Unlike InsertStocktaking, the value from Success is not returned here; the
                    // method falls through the finally and returns ret after the lock block.
                    CommonDealReturnModel.Success(ret, _salesDI.InsertTransferIn(req.Master.SheetNo)?.FirstOrDefault());
                }
                catch (Exception e)
                {
                    SysLogHelper.Error(_sysLogChannel, e);
                    return CommonDealReturnModel.Fail<MaPrInsertTransferInResp>(ret, "-9", e.Message, null);
                }
                finally
                {
                    lockObj.ExpireDate = null;
                }
            }
            // Reached only on the path where no earlier return ran, that is after the final
            // _salesDI.InsertTransferIn call succeeded.
            return ret;
        }
        #endregion

        #region 4.6 直接调拨单查询接口 ReturnModel<List<MaPrGetTransferinListResp>> GetTransferinList(MaPrGetTransferinListReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.6 直接调拨单查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetTransferinListResp>></returns>
        public ReturnModel<List<MaPrGetTransferinListResp>> GetTransferinList(MaPrGetTransferinListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetTransferinListResp>> ret = new ReturnModel<List<MaPrGetTransferinListResp>>();
            try
            {
                // The date range, operator and the two branch filters are passed positionally in
                // this order; the second branch id is the BranchIdDb field.
                return CommonDealReturnModel.Success(ret, _salesDI.GetTransferinList(req.BeginDate, req.EndDate, req.OperId, req.BranchId, req.BranchIdDb));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetTransferinListResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.7 直接调拨单详情查询接口 ReturnModel<List<MaPrGetTransferinInfoResp>> GetTransferinInfo(MaPrGetTransferinInfoReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.7 直接调拨单详情查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetTransferinInfoResp>></returns>
        public ReturnModel<List<MaPrGetTransferinInfoResp>> GetTransferinInfo(MaPrGetTransferinInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetTransferinInfoResp>> ret = new ReturnModel<List<MaPrGetTransferinInfoResp>>();
            try
            {
                // Only the sheet number is used; other request fields are ignored.
                return CommonDealReturnModel.Success(ret, _salesDI.GetTransferinInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetTransferinInfoResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region ReturnModel<string> ApproveTransferin(MaPrApproveTransferinReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 8.74 审核直接调拨单接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns>ReturnModel<string></returns>
        public ReturnModel<string> ApproveTransferin(MaPrApproveTransferinReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> ret = new ReturnModel<string>();
            try
            {
                // The data-layer result is converted with ToString so the response payload is
                // always a string.
                return CommonDealReturnModel.Success(ret, _salesDI.ApproveTransferin(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                // The type argument is inferred from ret here, unlike the other handlers that
                // spell it out.
                return CommonDealReturnModel.Fail(ret, "-9", e.Message, null);
            }
        }
        #endregion
        #region 4.11 快速盘点单详情查询接口 ReturnModel<List<MaPrGetFaststocktakingInfoResp>> GetFaststocktakingInfo(MaPrGetFaststocktakingInfoReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.11 快速盘点单详情查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetFaststocktakingInfoResp>></returns>
        public ReturnModel<List<MaPrGetFaststocktakingInfoResp>> GetFaststocktakingInfo(MaPrGetFaststocktakingInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetFaststocktakingInfoResp>> ret = new ReturnModel<List<MaPrGetFaststocktakingInfoResp>>();
            try
            {
                // Only the sheet number is used; other request fields are ignored.
                return CommonDealReturnModel.Success(ret, _salesDI.GetFaststocktakingInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetFaststocktakingInfoResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.10 快速盘点单查询接口 ReturnModel<List<MaPrGetFaststocktakingListResp>> GetFaststocktakingList(MaPrGetFaststocktakingListReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.10 快速盘点单查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetFaststocktakingListResp>></returns>
        public ReturnModel<List<MaPrGetFaststocktakingListResp>> GetFaststocktakingList(MaPrGetFaststocktakingListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetFaststocktakingListResp>> ret = new ReturnModel<List<MaPrGetFaststocktakingListResp>>();
            try
            {
                // The whole request object is passed on, so filtering is decided entirely by
                // _salesDI.GetFaststocktakingList.
                return CommonDealReturnModel.Success(ret, _salesDI.GetFaststocktakingList(req));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetFaststocktakingListResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 4.9 保存快速盘点单接口 ReturnModel<MaPrInsertFastStocktakingResp> InsertFastStocktaking(MaPrInsertFastStocktakingReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.9 保存快速盘点单接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<MaPrInsertFastStocktakingResp></returns>
        public ReturnModel<MaPrInsertFastStocktakingResp> InsertFastStocktaking(MaPrInsertFastStocktakingReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertFastStocktakingResp> ret = new ReturnModel<MaPrInsertFastStocktakingResp>();
            // Same lock-and-expiry sequence as InsertStocktaking, keyed by the fast stocktaking
            // sheet number.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            lock (lockObj)
            {
                if (lockObj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(ret, "-9", "3s内不能重复保存");
                }

                lockObj.ExpireDate = DateTime.Now.AddSeconds(3);
                try
                {
                    // Duplicate detection checks the fast stocktaking master table; a hit returns
                    // "-31" with the existing sheet number from Memo.
                    UpFlagStatusResp upFlag = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_fast_stocktaking_master");
                    if (upFlag != null)
                    {
                        return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(ret, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrInsertFastStocktakingResp() { SheetNo = upFlag.Memo });
                    }
                    // Delete-then-insert on the master keeps one master row per sheet number
                    // across repeated saves.
                    _cyravanDI.DeleteRowByColumn("ma_t_fast_stocktaking_master", "sheetNo", req.Master.SheetNo);
                    _salesDI.InsertFastStocktakingMaster(req.Master);
                    // Stored details are replaced only when a non-empty list arrives; the new list
                    // is written in one call.
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        _cyravanDI.DeleteRowByColumn("ma_t_fast_stocktaking_detail", "sheetNo", req.Master.SheetNo);
                        _salesDI.InsertFastStocktakingDetail(req.Detail);
                    }

                    // As in InsertTransferIn, the Success result is not returned directly; ret is
                    // returned after the lock block.
                    CommonDealReturnModel.Success(ret, _salesDI.InsertFastStocktaking(req.Master.SheetNo)?.FirstOrDefault());
                }
                catch (Exception e)
                {
                    SysLogHelper.Error(_sysLogChannel, e);
                    return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(ret, "-9", e.Message, null);
                }
                finally
                {
                    lockObj.ExpireDate = null;
                }
            }
            // Reached only when no earlier return ran, after the final
            // _salesDI.InsertFastStocktaking call succeeded.
            return ret;
        }
        #endregion

        #region 4.12 供应商档案查询接口 ReturnModel<List<MaPrGetSupplierListQueryResp>> GetSupplierListQuery(MaPrGetSupplierListQueryReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 4.12 供应商档案查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetSupplierListQueryResp>></returns>
        public ReturnModel<List<MaPrGetSupplierListQueryResp>> GetSupplierListQuery(MaPrGetSupplierListQueryReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetSupplierListQueryResp>> ret = new ReturnModel<List<MaPrGetSupplierListQueryResp>>();
            try
            {
                // Operator, query type and sheet type are passed positionally to _personDI in that
                // order.
                return CommonDealReturnModel.Success(ret, _personDI.GetSupplierListQuery(req.OperId,req.QueryType,req.SheetType));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetSupplierListQueryResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 8.76商品条码生成单接口 ReturnModel<MaPrInsertPrintCodeResp> InsertPrintCode(MaPrInsertPrintCodeReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 8.76商品条码生成单接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<MaPrInsertPrintCodeResp></returns>
        public ReturnModel<MaPrInsertPrintCodeResp> InsertPrintCode(MaPrInsertPrintCodeReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertPrintCodeResp> ret = new ReturnModel<MaPrInsertPrintCodeResp>();
            // Same lock-and-expiry sequence as InsertStocktaking, keyed by the print-code sheet
            // number, but the inserts go through _basisDI instead of _salesDI.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            lock (lockObj)
            {
                if (lockObj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertPrintCodeResp>(ret, "-9", "3s内不能重复保存");
                }

                lockObj.ExpireDate = DateTime.Now.AddSeconds(3);
                try
                {
                    // Duplicate detection checks the print-code master table; a hit returns "-31"
                    // with the existing sheet number from Memo.
                    UpFlagStatusResp upFlag = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_print_code_master");
                    if (upFlag != null)
                    {
                        return CommonDealReturnModel.Fail<MaPrInsertPrintCodeResp>(ret, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrInsertPrintCodeResp() { SheetNo = upFlag.Memo });
                    }
                    // Removing any earlier master row with this sheet number keeps repeated saves
                    // from stacking rows.
                    _cyravanDI.DeleteRowByColumn("ma_t_print_code_master", "sheetNo", req.Master.SheetNo);
                    _basisDI.InsertPrintCodeMaster(req.Master);
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        _cyravanDI.DeleteRowByColumn("ma_t_print_code_detail", "sheetNo", req.Master.SheetNo);
                        // Details are inserted one at a time; an exception part way leaves earlier
                        // items stored and skips the rest before the "-9" result.
                        foreach (var item in req.Detail)
                        {
                            _basisDI.InsertPrintCodeDetail(item);
                        }
                    }

                    // As in InsertTransferIn, the Success result is not returned directly; ret is
                    // returned after the lock block.
                    CommonDealReturnModel.Success(ret, _basisDI.InsertPrintCode(req.Master.SheetNo)?.FirstOrDefault());
                }
                catch (Exception e)
                {
                    SysLogHelper.Error(_sysLogChannel, e);
                    return CommonDealReturnModel.Fail<MaPrInsertPrintCodeResp>(ret, "-9", e.Message, null);
                }
                finally
                {
                    lockObj.ExpireDate = null;
                }
            }
            // Reached only when no earlier return ran, after the final _basisDI.InsertPrintCode
            // call succeeded.
            return ret;
        }
        #endregion

        #region 8.77商品条码生成单查询接口 ReturnModel<List<MaPrGetPrintCodeListResp>> GetPrintCodeList(MaPrGetPrintCodeListReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 8.77商品条码生成单查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetPrintCodeListResp>></returns>
        public ReturnModel<List<MaPrGetPrintCodeListResp>> GetPrintCodeList(MaPrGetPrintCodeListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPrintCodeListResp>> ret = new ReturnModel<List<MaPrGetPrintCodeListResp>>();
            try
            {
                // The date range, operator and branch number are passed positionally in that
                // order.
                return CommonDealReturnModel.Success(ret, _basisDI.GetPrintCodeList(req.BeginDate,req.EndDate,req.OperId,req.BranchNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetPrintCodeListResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion

        #region 8.78商品条码生成单详情查询接口 ReturnModel<List<MaPrGetPrintCodeInfoResp>> GetPrintCodeInfo(MaPrGetPrintCodeInfoReq req, bool isWcfDuplex = false)
        /// <summary>
        /// 8.78商品条码生成单详情查询接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns> ReturnModel<List<MaPrGetPrintCodeInfoResp>></returns>
        public ReturnModel<List<MaPrGetPrintCodeInfoResp>> GetPrintCodeInfo(MaPrGetPrintCodeInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPrintCodeInfoResp>> ret = new ReturnModel<List<MaPrGetPrintCodeInfoResp>>();
            try
            {
                // Only the sheet number is used; other request fields are ignored.
                return CommonDealReturnModel.Success(ret, _basisDI.GetPrintCodeInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail<List<MaPrGetPrintCodeInfoResp>>(ret, "-9", e.Message, null);
            }
        }
        #endregion
    }
}
