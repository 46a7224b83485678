/*
 * Exposes a set of service operations that all run the same fixed sequence and return their
 * outcome as a Stream. Each operation first gets the caller's SysLogChannel through
 * GetSysLogChannelByDuplex. It stops there if the lookup failed, returned no data or gave a custId
 * that is not positive. Otherwise it obtains a CyravanBI for that channel and checks
 * req.AccessToken through ValidateAccessToken; GetBranchListQuery is the one operation that skips
 * this check. It then forwards the request to the CyravanBI method of the same name, with false as
 * the second argument. Every exit after the channel check goes through ResultWithLog with the
 * channel, request, ReturnModel, start time and method name, while the channel-failure exit uses
 * Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Selrolio.BI.Cyravan;
using Selrolio.DI;
using Selrolio.Lib;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 商户助理WCF服务接口实现
    /// </summary>
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        /// <summary>
        /// Model for the other operations in this class. The steps must stay in this order: the
        /// channel is needed to obtain the CyravanBI, and the CyravanBI is needed to validate the
        /// token before the business call.
        /// </summary>
        public Stream GetSpecPrice(MaPrGetSpecPriceReq req)
        {
            // Taken before any lookup, so the value handed to ResultWithLog also covers the
            // channel check and the token validation, not only the business call.
            DateTime startTime = DateTime.Now;
            // Takes no argument from the request, so the channel is resolved before req is read at
            // all; req.AccessToken is first used at the validation step.
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            // The null test comes before custId is read, and || stops at the first true term, so a
            // successful model with null Data is rejected without a NullReferenceException. A
            // custId of 0 or below, for example 0, is also rejected even when Success is true.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                // There is no usable channel at this point, so the failure goes to
                // SysLogHelper.Error with a null first argument and the current method name
                // instead of through ResultWithLog.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                // The channel model itself is passed to Result here, not a model of this
                // operation's own result type.
                return Result(sysLogChannelModel);
            }
            // The channel data is passed to the factory, and the same CyravanBI it returns is used
            // both for token validation and for the business call.
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            // Validation needs both the CyravanBI and the channel, so it can only run after both
            // have been obtained. A failing check ends the call before any price data is
            // requested.
            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            // Only Success decides the branch; validateModel.Data is never read in this method.
            if (!validateModel.Success)
            {
                // Unlike the channel failure, a token failure still goes through ResultWithLog
                // with the channel, request and start time, which the earlier exit cannot supply.
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            // Success and failure of this call are not told apart here; both are returned through
            // the same ResultWithLog call below.
            ReturnModel<List<MaPrGetSpecPriceResp>> result = cyravanBI.GetSpecPrice(req, false);
            // MethodBase.GetCurrentMethod().Name yields "GetSpecPrice" here, so each operation
            // passes its own name without a hard-coded string.
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Follows the same sequence as GetSpecPrice. Only the request type and the CyravanBI
        /// method differ, and the result is a list of MaPrGetCustomerPifaPriceClassListResp.
        /// </summary>
        public Stream GetCustomerPifaPriceClassList(MaPrGetCustomerPifaPriceClassListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            // false is passed as the second argument here, as in every operation in this class.
            ReturnModel<List<MaPrGetCustomerPifaPriceClassListResp>> result = cyravanBI.GetCustomerPifaPriceClassList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence as the lookup operations, but the business call returns a
        /// ReturnModel&lt;string&gt; instead of a list or table.
        /// </summary>
        public Stream ApproveSales(MaPrApproveSalesReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // Reached only after the token check has passed; a failed validation returns at the
            // step above, so CyravanBI.ApproveSales is never called for it.
            ReturnModel<string> result = cyravanBI.ApproveSales(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Mirrors ApproveSales with the return request type, and the result is also a
        /// ReturnModel&lt;string&gt;.
        /// </summary>
        public Stream ApproveSalesReturn(MaPrApproveSalesReturnReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }
            ReturnModel<string> result = cyravanBI.ApproveSalesReturn(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, but the result is an untyped System.Data.DataTable. Its columns are
        /// whatever CyravanBI.GetSystemList produces rather than a fixed response class.
        /// </summary>
        public Stream GetSystemList(MaPrGetSystemListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // ResultWithLog is called with this DataTable-typed model just as with the list-,
            // string- and object-typed models used elsewhere in the class.
            ReturnModel<System.Data.DataTable> result = cyravanBI.GetSystemList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The only operation in this class that never calls ValidateAccessToken; once the channel
        /// check passes, req.AccessToken is not read and the request goes straight to
        /// CyravanBI.GetBranchListQuery.
        /// </summary>
        public Stream GetBranchListQuery(MaPrGetBranchListQueryWXReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }

            // With no token step, this CyravanBI instance is used only for the business call.
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);
            // The request type is MaPrGetBranchListQueryWXReq while the list holds
            // MaPrGetBranchListQueryResp, so the two names do not pair up the way they do in the
            // other operations.
            ReturnModel<List<MaPrGetBranchListQueryResp>> result = cyravanBI.GetBranchListQuery(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence as ApproveSales, with the string result coming from
        /// CyravanBI.DiscardSalesOrder.
        /// </summary>
        public Stream DiscardSalesOrder(MaPrDiscardSalesOrderReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<string> result = cyravanBI.DiscardSalesOrder(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns a DataTable like GetSystemList; the rest of the sequence is unchanged.
        /// </summary>
        public Stream GetReceivingNoteList(MaPrGetReceivingNoteListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<System.Data.DataTable> result = cyravanBI.GetReceivingNoteList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same DataTable-returning sequence, forwarding to CyravanBI.GetRequestList.
        /// </summary>
        public Stream GetRequestList(MaPrGetRequestListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<System.Data.DataTable> result = cyravanBI.GetRequestList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// One of three insert operations here, with InsertRequest and InsertReceivingReturn, whose
        /// result is a single response object (MaPrInsertReceivingNoteResp) rather than a list,
        /// table or string.
        /// </summary>
        public Stream InsertReceivingNote(MaPrInsertReceivingNoteReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            // Because the token is validated first, a request with a rejected token never reaches
            // CyravanBI.InsertReceivingNote.
            ReturnModel<MaPrInsertReceivingNoteResp> result = cyravanBI.InsertReceivingNote(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a single MaPrInsertRequestResp from CyravanBI.InsertRequest.
        /// </summary>
        public Stream InsertRequest(MaPrInsertRequestReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<MaPrInsertRequestResp> result = cyravanBI.InsertRequest(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a list of MaPrGetReceivingNoteInfoResp.
        /// </summary>
        public Stream GetReceivingNoteInfo(MaPrGetReceivingNoteInfoReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<List<MaPrGetReceivingNoteInfoResp>> result = cyravanBI.GetReceivingNoteInfo(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a list of MaPrDsSheetListResp from CyravanBI.DsSheetList.
        /// </summary>
        public Stream DsSheetList(MaPrDsSheetListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<List<MaPrDsSheetListResp>> result = cyravanBI.DsSheetList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a list of MaPrGetDeliveryMasterResp.
        /// </summary>
        public Stream GetDeliveryMaster(MaPrGetDeliveryMasterReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<List<MaPrGetDeliveryMasterResp>> result = cyravanBI.GetDeliveryMaster(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a DataTable from CyravanBI.GetPurchaseOrderOrilist.
        /// </summary>
        public Stream GetPurchaseOrderOrilist(MaPrGetPurchaseOrderOrilistReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<System.Data.DataTable> result = cyravanBI.GetPurchaseOrderOrilist(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence as ApproveSales and ApproveSalesReturn, with a string result from
        /// CyravanBI.ApproveRequest.
        /// </summary>
        public Stream ApproveRequest(MaPrApproveRequestReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<string> result = cyravanBI.ApproveRequest(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a DataTable from CyravanBI.GetReceivingReturnList.
        /// </summary>
        public Stream GetReceivingReturnList(MaPrGetReceivingReturnListReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<System.Data.DataTable> result = cyravanBI.GetReceivingReturnList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same sequence, returning a single MaPrInsertReceivingReturnResp.
        /// </summary>
        public Stream InsertReceivingReturn(MaPrInsertReceivingReturnReq req)
        {
            DateTime startTime = DateTime.Now;
            ReturnModel<SysLogChannel> sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            CyravanBI cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            ReturnModel<object> validateModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateModel, startTime, MethodBase.GetCurrentMethod().Name);
            }

            ReturnModel<MaPrInsertReceivingReturnResp> result = cyravanBI.InsertReceivingReturn(req, false);
            // As in every operation after the channel check, the insert's result goes to
            // ResultWithLog whatever its Success flag holds.
            return ResultWithLog(sysLogChannelModel.Data, req, result, startTime, MethodBase.GetCurrentMethod().Name);
        }
    }
}
