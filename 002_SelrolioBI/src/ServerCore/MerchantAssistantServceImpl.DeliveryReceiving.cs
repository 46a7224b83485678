/*
 * Exposes a set of service endpoints, each taking one request object and returning a
 * System.IO.Stream, and each forwarding to the CyravanBI method of the same name. Every endpoint
 * runs the same fixed sequence: record a start time, fetch the caller context through
 * GetSysLogChannelByDuplex, build a CyravanBI instance for that context, validate the request's
 * access token through it, and only then make the BI call with false as its second argument. A
 * context failure is logged and returned through Result. A token failure and the final BI outcome
 * both go through ResultWithLog, together with the context, the request, the start time and the
 * reflected method name.
 */
#region

using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

#endregion 

namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        #region 接收退货
        /// <summary>
        /// 获取收货退货单的基本数据
        /// </summary>
        public System.IO.Stream GetReceivingReturnInfo(MaPrGetReceivingReturnInfoReq req)
        {
            // The start time is taken before any other step, so the value later handed to
            // ResultWithLog comes before the context lookup, the token validation and the BI call.
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            // All three conditions must hold to go on: the lookup reported success, it returned a
            // context object, and that context has a positive custId. A lookup that reports
            // success but carries a custId of 0 or a negative custId is still rejected. The null
            // test sits before the custId read, so short-circuiting never dereferences a missing
            // context.
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                // The entry records only the reflected method name and the lookup's message. The
                // request and beginDate are not passed on along this path, because ResultWithLog
                // is skipped here.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                // The failed context result itself is handed to Result to form the response, so
                // the caller gets the lookup's own outcome rather than any token or BI outcome.
                return Result(sysLogChannelM);
            }
            // The BI instance is built from this particular context, and the token check below
            // takes it as an argument, so it must be created before validation.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            // Validation uses the BI instance, the context and the token taken from the request.
            // The BI operation further down is reached only when this returns Success, so a
            // request with a rejected token causes no BI call at all.
            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                // The response type argument is object on this path because tokenResult does not
                // carry this endpoint's payload. Unlike the context failure above, the request and
                // start time still go through ResultWithLog.
                return ResultWithLog<MaPrGetReceivingReturnInfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // This line is reached only with a usable context and an accepted token. The request
            // is forwarded unchanged, and the second argument is false, the same literal every
            // endpoint in this class part passes.
            var result = cyravanBi.GetReceivingReturnInfo(req,false);
            // The second type argument names the payload carried by result, here a DataTable. If
            // the BI method's result type changes, this argument must change with it.
            return ResultWithLog<MaPrGetReceivingReturnInfoReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 调拨单出库
        /// <summary>
        /// 获取请求出库单的基本数据
        /// </summary>
        public System.IO.Stream GetRequestInfo(MaPrGetRequestInfoReq req)
        {
            // The sequence here is the same as in GetReceivingReturnInfo: timestamp, context
            // check, BI creation, token check, BI call. Each endpoint carries its own copy of this
            // sequence, so a change to the order or the checks has to be repeated in every method
            // of this class part.
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                // MethodBase.GetCurrentMethod().Name is resolved by reflection at run time, so
                // renaming this method also changes the name written to the error log and passed
                // to ResultWithLog.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetRequestInfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The DataTable from CyravanBI.GetRequestInfo is passed straight to ResultWithLog with
            // no filtering or reshaping in this method.
            var result = cyravanBi.GetRequestInfo(req,false);
            return ResultWithLog<MaPrGetRequestInfoReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 采购单入库
        /// <summary>
        /// 获取采购单信息
        /// </summary>
        public System.IO.Stream GetPurchaseOrderInfo(MaPrGetPurchaseOrderInfoReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetPurchaseOrderInfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // Unlike the DataTable endpoints, this call yields a list of
            // MaPrGetPurchaseOrderInfoResp, which is why the success-path type argument below
            // differs from the token-failure one.
            var result = cyravanBi.GetPurchaseOrderInfo(req,false);
            // An empty list is passed on exactly like a filled one. Nothing here treats zero rows
            // as a failure.
            return ResultWithLog<MaPrGetPurchaseOrderInfoReq, List<MaPrGetPurchaseOrderInfoResp>>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 新增调拨出库单
        /// </summary>
        public System.IO.Stream InsertTransferOut(MaPrInsertTransferOutReq req)
        {
            // Although named as an insert, this endpoint keeps the identical guard order, so
            // CyravanBI.InsertTransferOut is called only after both the context check and the
            // token check pass.
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrInsertTransferOutReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // Whatever the BI layer returns, success or failure, goes straight to ResultWithLog.
            // This method adds no retry, rollback or duplicate-request check of its own.
            var result = cyravanBi.InsertTransferOut(req,false);
            // The success payload is a single MaPrInsertTransferOutResp object, not a table or a
            // list.
            return ResultWithLog<MaPrInsertTransferOutReq, MaPrInsertTransferOutResp>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 发货单出库
        /// <summary>
        /// 获取发货单清单
        /// </summary>
        public System.IO.Stream GetDeliveryList(MaPrGetDeliveryListReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetDeliveryListReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The call runs under the context and token validated above, and its DataTable result
            // is returned unmodified.
            var result = cyravanBi.GetDeliveryList(req,false);
            return ResultWithLog<MaPrGetDeliveryListReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 验收单入库
        /// <summary>
        /// 获取请求单货源信息
        /// </summary>
        public System.IO.Stream GetRequestOrilist(MaPrGetRequestOrilistReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                // Returning here means a request without a usable context never has its token
                // checked and never gets a CyravanBI instance.
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetRequestOrilistReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // Fields of the request other than AccessToken are read only by the BI layer; this
            // method itself touches no other member of req.
            var result = cyravanBi.GetRequestOrilist(req,false);
            return ResultWithLog<MaPrGetRequestOrilistReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 配送收货
        /// <summary>
        /// 获取配送单信息
        /// </summary>
        public System.IO.Stream GetDeliveryInfo(MaPrGetDeliveryInfoReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetDeliveryInfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The call is forwarded with the same false argument, and the DataTable it yields is
            // the success payload.
            var result = cyravanBi.GetDeliveryInfo(req,false);
            return ResultWithLog<MaPrGetDeliveryInfoReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 验收单出库
        /// <summary>
        /// 获取验收单原始信息列表
        /// </summary>
        public System.IO.Stream GetReceivingNoteOriinfo(MaPrGetReceivingNoteOriinfoReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetReceivingNoteOriinfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // This BI call yields a list of MaPrGetReceivingNoteOriinfoResp rather than a
            // DataTable, and the type argument on the next line follows that.
            var result = cyravanBi.GetReceivingNoteOriinfo(req,false);
            return ResultWithLog<MaPrGetReceivingNoteOriinfoReq, List<MaPrGetReceivingNoteOriinfoResp>>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 请货单回退
        /// <summary>
        /// 获取验收单货源列表
        /// </summary>
        public System.IO.Stream GetReceivingNoteOrilist(MaPrGetReceivingNoteOrilistReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetReceivingNoteOrilistReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The result is passed on as a DataTable, with the request forwarded unchanged.
            var result = cyravanBi.GetReceivingNoteOrilist(req,false);
            return ResultWithLog<MaPrGetReceivingNoteOrilistReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 审核请货验收单
        /// </summary>
        public System.IO.Stream ApproveReceivingNote(MaPrApproveReceivingNoteReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrApproveReceivingNoteReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The approval outcome comes back with a string payload, which this method passes on
            // without inspecting it.
            var result = cyravanBi.ApproveReceivingNote(req,false);
            return ResultWithLog<MaPrApproveReceivingNoteReq, string>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 审核请货验收退货单
        /// </summary>
        public System.IO.Stream ApproveReceivingReturn(MaPrApproveReceivingReturnReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrApproveReceivingReturnReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The same pattern holds as in ApproveReceivingNote: a string payload is returned as
            // is, and the approval is attempted only after the context check and the token check
            // pass.
            var result = cyravanBi.ApproveReceivingReturn(req,false);
            return ResultWithLog<MaPrApproveReceivingReturnReq, string>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);

        }
        /// <summary>
        /// 审核请货配送单
        /// </summary>
        public System.IO.Stream ApproveDelivery(MaPrApproveDeliveryReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrApproveDeliveryReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The BI call is made once per request. A repeated request reaches the BI layer again,
            // because this method keeps no record of earlier calls.
            var result = cyravanBi.ApproveDelivery(req,false);
            return ResultWithLog<MaPrApproveDeliveryReq, string>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
           
        }
        /// <summary>
        /// 获取配送单原始信息列表
        /// </summary>
        public System.IO.Stream GetDeliveryOrilist(MaPrGetDeliveryOrilistReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetDeliveryOrilistReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The call is forwarded with false, and its DataTable result goes out unchanged.
            var result = cyravanBi.GetDeliveryOrilist(req,false);
            return ResultWithLog<MaPrGetDeliveryOrilistReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 获取配送收货单货源信息
        /// </summary>
        public System.IO.Stream GetDeliveryReceivingInfo(MaPrGetDeliveryReceivingInfoReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetDeliveryReceivingInfoReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // This call yields a list of MaPrGetDeliveryReceivingInfoResp, which is why its
            // success type argument differs from the DataTable endpoints next to it.
            var result = cyravanBi.GetDeliveryReceivingInfo(req,false);
            return ResultWithLog<MaPrGetDeliveryReceivingInfoReq, List<MaPrGetDeliveryReceivingInfoResp>>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 获取配送收货单清单
        /// </summary>
        public System.IO.Stream GetDeliveryReceivingList(MaPrGetDeliveryReceivingListReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetDeliveryReceivingListReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The DataTable result is handed to ResultWithLog as is, along with the start time
            // taken at the top of this method.
            var result = cyravanBi.GetDeliveryReceivingList(req,false);
            return ResultWithLog<MaPrGetDeliveryReceivingListReq, DataTable>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 审核配送收货单
        /// </summary>
        public System.IO.Stream ApproveDeliveryReceiving(MaPrApproveDeliveryReceivingReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrApproveDeliveryReceivingReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The string payload of this approval is passed through untouched. Whether it means
            // success is decided by the BI result, not here.
            var result = cyravanBi.ApproveDeliveryReceiving(req,false);
            return ResultWithLog<MaPrApproveDeliveryReceivingReq, string>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 创建配送收货单
        /// </summary>
        public System.IO.Stream InsertDeliveryReceiving(MaPrInsertDeliveryReceivingReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrInsertDeliveryReceivingReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // The success payload is a single MaPrInsertDeliveryReceivingResp. As with
            // InsertTransferOut, this method adds no checks beyond the shared context and token
            // guards.
            var result = cyravanBi.InsertDeliveryReceiving(req,false);
            return ResultWithLog<MaPrInsertDeliveryReceivingReq, MaPrInsertDeliveryReceivingResp>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
        #endregion


        /// <summary>
        /// This endpoint sits outside any region and has no summary, yet it follows the same
        /// pipeline as the others: context check, BI creation, token check, then the call to
        /// CyravanBI.GetCheckInit.
        /// </summary>
        public System.IO.Stream GetCheckInit(MaPrGetCheckInitReq req)
        {
            DateTime beginDate = DateTime.Now;
            //获取上下文
            var sysLogChannelM = GetSysLogChannelByDuplex();
            if (!sysLogChannelM.Success || sysLogChannelM.Data == null || sysLogChannelM.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelM.Message);
                return Result(sysLogChannelM);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelM.Data);

            var tokenResult = ValidateAccessToken(cyravanBi, sysLogChannelM.Data, req.AccessToken);
            if (!tokenResult.Success)
            {
                return ResultWithLog<MaPrGetCheckInitReq, object>(sysLogChannelM.Data, req, tokenResult, beginDate, MethodBase.GetCurrentMethod().Name);
            }

            // This is the last forwarded call in this class part, and it passes the same false
            // argument as every earlier endpoint.
            var result = cyravanBi.GetCheckInit(req,false);
            // The success payload is a list of MaPrGetCheckInitResp. An empty list is returned
            // like any other result.
            return ResultWithLog<MaPrGetCheckInitReq, List<MaPrGetCheckInitResp>>(sysLogChannelM.Data, req, result, beginDate, MethodBase.GetCurrentMethod().Name);
        }
    }
}
