/*
 * Exposes counter, stock-bill, approval, refund and ticket-payment operations as service endpoints
 * that all run the same gatekeeping sequence before handing the work to a CyravanBI instance. Each
 * method first resolves a SysLogChannel for the caller and refuses the call when that lookup
 * fails, returns no data or carries a custId of zero or less. Only then does it build a CyravanBI
 * from that channel, validate the request's AccessToken through it, and call the CyravanBI method
 * of the same name. Every outcome, whether refused or completed, is turned into a Stream by Result
 * or ResultWithLog. No state is kept between calls: each request builds its own timestamp, channel
 * and helper.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.ServiceModel;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.ServiceModel.Activation;
using Selrolio.Model.Sys;
using Selrolio.Lib.Helper;
using Selrolio.BI.Sys;
using Selrolio.Model;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.Cyravan;
using System.Reflection;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using Selrolio.BI.Cyravan;

namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {
        #region Cyravan

        /// <summary>
        /// 退单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RefundGARNOREXOrder(InsertGARNOREXOrderReq req)
        {
            // The timestamp is taken before the channel lookup, so the value later handed to
            // ResultWithLog marks entry to the method, before any lookup or validation has run; it
            // is local time from DateTime.Now.
            DateTime curDateTime = DateTime.Now;

            // The channel is resolved without reading any field of req, so the customer context
            // comes from GetSysLogChannelByDuplex alone and not from the request body.
            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // All three conditions must hold to continue: Success true, Data present and custId
            // positive. A successful lookup whose channel has custId 0 is still refused here.
            // Because || short-circuits, custId is only read after the null test on Data has
            // passed.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                // This refusal is written with SysLogHelper.Error, with null as the first argument
                // and the reflected method name as the label, because there is no usable channel
                // yet to hand to ResultWithLog.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                // Result wraps the failed channel model itself, so the caller receives the
                // lookup's own Success flag and Message rather than a reply built from req.
                return Result(returnModelSysLogChannel);
            }

            // The helper is built from the resolved channel data and must exist before token
            // validation, since ValidateAccessToken takes it as its first argument.
            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            // req must be non-null at this point: reading req.AccessToken on a null request throws
            // NullReferenceException, and nothing in this method catches it.
            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                // A rejected token is returned through ResultWithLog together with the channel,
                // the request and the start time, unlike the channel failure above, which goes
                // through Result without them.
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // This line is reached only after both checks pass. The refund result is a
            // ReturnModel<Boolean>, and any exception thrown by the helper propagates out of the
            // method uncaught.
            ReturnModel<Boolean> returnModel = helper.RefundGARNOREXOrder(req, false);
            // ResultWithLog handles success and business failure alike.
            // MethodBase.GetCurrentMethod().Name yields the string "RefundGARNOREXOrder" here, so
            // renaming the method changes the label the call is recorded under.
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region 柜台

        /// <summary>
        /// 查询柜台权限
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCounterItemList(GetCounterItemListReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // This is the same gate as the refund endpoint: a missing channel, or a custId of zero
            // or less, ends the call before any helper is built or the token is read.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            // The token is checked using the helper and channel resolved just above, so its
            // validity is judged for this request's customer context and not shared across calls.
            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The counter list comes back as a DataTable. An empty table gets no special handling
            // here; whatever ReturnModel the helper produces is passed straight to ResultWithLog.
            ReturnModel<DataTable> returnModel = helper.GetCounterItemList(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 柜台授权
        /// <summary>
        /// 柜台授权
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCounterGrant(GetCounterGrantReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // custId must be strictly positive: a value of 1 passes, while 0 or -1 returns through
            // Result before the token is ever read.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }

            // The grant result is a JObject from Newtonsoft.Json, which is why
            // Newtonsoft.Json.Linq is imported. It reaches ResultWithLog by the same path as the
            // DataTable and Boolean results.
            ReturnModel<JObject> returnModel = helper.GetCounterGrant(req, false);

            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 库存-其它领用单

        /// <summary>
        /// 库存-其它领用单-查询列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetUseBillList(StockGetUseBillListReq req)
        {
            // Each endpoint records its own start time. A client that chains several of these
            // calls therefore gets a separate timestamp for each one, never a shared one.
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            // Of the fields in StockGetUseBillListReq, only AccessToken is read in this method;
            // the rest of the request travels untouched to the helper and to ResultWithLog.
            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The list query returns a DataTable. Like every business call in this file, it passes
            // the request and false as its arguments.
            ReturnModel<DataTable> returnModel = helper.StockGetUseBillList(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-其它领用单-查询详细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetUseBillInfo(StockGetUseBillInfoReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            // Constructing the helper before validation is not optional here: if the helper were
            // created after the token check, ValidateAccessToken would have nothing to run
            // against.
            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The detail lookup also returns a DataTable, the same reply shape as the list query.
            // The method does not check how many rows came back, so zero rows pass through as an
            // ordinary result.
            ReturnModel<DataTable> returnModel = helper.StockGetUseBillInfo(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-其它领用单-新增
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockInsertUseBill(StockInsertUseBillReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            // A refused token here means the insert never reaches CyravanBI, so no use bill is
            // created when validation fails.
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // Creation returns ReturnModel<object>. Because this call changes data, it sits behind
            // the same channel and token checks as the read-only queries above.
            ReturnModel<object> returnModel = helper.StockInsertUseBill(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 库存-报坏单

        /// <summary>
        /// 库存-报坏单-查询列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetReportBadBillList(StockGetReportBadBillListReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // The channel check runs again for this report-bad bill; no result from the other
            // endpoints is reused.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The report-bad list is returned as a DataTable, matching the list endpoints of the
            // other bill kinds.
            ReturnModel<DataTable> returnModel = helper.StockGetReportBadBillList(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-报坏单-查询详细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetReportBadBillInfo(StockGetReportBadBillInfoReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The single report-bad bill also comes back as a DataTable rather than a dedicated
            // model type, so clients read it the same way as the list.
            ReturnModel<DataTable> returnModel = helper.StockGetReportBadBillInfo(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-报坏单-新增
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockInsertReportBadBill(StockInsertReportBadBillReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            // The refusal result is a ReturnModel<object> from ValidateAccessToken, not the
            // ReturnModel<object> the insert would have produced, even though both share the same
            // type.
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The insert returns ReturnModel<object>. As with the other inserts, an exception from
            // the helper is not caught here and leaves the endpoint without a logged reply.
            ReturnModel<object> returnModel = helper.StockInsertReportBadBill(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 库存-其它入库单
        /// <summary>
        /// 库存-其它入库单-查询列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetOtherBillList(StockGetOtherBillListReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // The other-inbound bill endpoints repeat the same sequence of timestamp, channel,
            // helper, token and business call. Adding a step to one of them means adding it to
            // each endpoint that should get it.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The list of other-inbound bills is returned as a DataTable.
            ReturnModel<DataTable> returnModel = helper.StockGetOtherBillList(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-其它入库单-查询详细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockGetOtherBillInfo(StockGetOtherBillInfoReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The other-inbound detail is likewise a DataTable, fetched through the helper built
            // for this request.
            ReturnModel<DataTable> returnModel = helper.StockGetOtherBillInfo(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-其它入库单-新增
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockInsertOtherBill(StockInsertOtherBillReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The insert yields ReturnModel<object>. Only the helper decides what the object
            // contains; this method forwards it without inspecting it.
            ReturnModel<object> returnModel = helper.StockInsertOtherBill(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 库存-单据审核公共接口

        /// <summary>
        /// 库存-单据简单列表信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockSheetBriefList(StockSheetBriefListReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The brief list covers bills for the review flow. Nothing in this class ties it to
            // StockApproveBill, so a client can call approval without having listed first.
            ReturnModel<DataTable> returnModel = helper.StockSheetBriefList(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存-单据审核
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream StockApproveBill(StockApproveBillReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // Approval yields ReturnModel<string>, the only string-typed result in this file, and
            // it is handed to ResultWithLog in the same way as the others.
            ReturnModel<string> returnModel = helper.StockApproveBill(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 退单新方法 Refund
        /// <summary>
        /// 退单步骤一
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream Refund1(MaPrVipCostAndPayReq req)
        {
            // Refund1 and Refund2 are separate endpoints with separate timestamps, so the gap
            // between the two steps is not measured by either one.
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // Step one takes a MaPrVipCostAndPayReq and returns MaPrInsertPosSaleReResp. This
            // class keeps nothing from it for use by Refund2.
            ReturnModel<MaPrInsertPosSaleReResp> returnModel = helper.Refund1(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 退单步骤二
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream Refund2(MaPrVipCostAndPayReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // Step two takes the same request type and returns the same response type as Refund1.
            // Any required order between the two steps is not enforced here and must come from the
            // caller or from CyravanBI.
            ReturnModel<MaPrInsertPosSaleReResp> returnModel = helper.Refund2(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region 退单查询
        /// <summary>
        /// 查询退单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetReturnBill(GetReturnBillReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The return-bill query gives a DataTable, while its detail counterpart gives
            // ReturnModel<object>, so clients cannot assume the two replies have the same shape.
            ReturnModel<DataTable> returnModel = helper.GetReturnBill(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 查询退单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetReturnBillDetail(GetReturnBillDetailReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The detail result is an untyped object. Whatever CyravanBI puts in it goes to
            // ResultWithLog without any conversion here.
            ReturnModel<object> returnModel = helper.GetReturnBillDetail(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        #region 小票聚合支付查询

        /// <summary>
        /// 聚合支付查询-小票
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSaleTicketPay(GetSaleTicketPayReq req)
        {
            DateTime curDateTime = DateTime.Now;

            ReturnModel<SysLogChannel> returnModelSysLogChannel = GetSysLogChannelByDuplex();
            // The ticket-payment query passes through the same channel gate, so a caller without a
            // positive custId gets the channel lookup's own reply.
            if (!returnModelSysLogChannel.Success || returnModelSysLogChannel.Data == null || returnModelSysLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, returnModelSysLogChannel.Message);
                return Result(returnModelSysLogChannel);
            }

            CyravanBI helper = ObjectFactoryHelper<CyravanBI>.GetInstrance(returnModelSysLogChannel.Data);

            ReturnModel<object> validateResult = ValidateAccessToken(helper, returnModelSysLogChannel.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(returnModelSysLogChannel.Data, req, validateResult, curDateTime, MethodBase.GetCurrentMethod().Name);
            }
            // The aggregated-payment lookup returns a JObject, as GetCounterGrant does, and the
            // request and start time are passed with it to ResultWithLog.
            ReturnModel<JObject> returnModel = helper.GetSaleTicketPay(req, false);
            return ResultWithLog(returnModelSysLogChannel.Data, req, returnModel, curDateTime, MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #endregion
    }
}
