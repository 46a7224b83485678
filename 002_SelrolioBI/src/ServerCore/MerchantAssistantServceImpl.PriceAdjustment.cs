/*
 * Exposes service operations on the partial MerchantAssistantServceImpl class, each of which runs
 * one request through the same pipeline and returns a Stream. Every handler records its start time
 * and resolves a channel model for the caller. It rejects the call when that lookup failed, has no
 * Data, or has a custId of zero or less, and otherwise builds a CyravanBI instance from that Data.
 * Most handlers then check req.AccessToken with ValidateAccessToken, but PdaRestfulConfig and
 * InsertPurchaseOrderForMP skip that step. The request then goes to the CyravanBI method of the
 * same name with false as the second argument, and the result model is returned through
 * ResultWithLog with the request, the start time and the handler's own name.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selrolio.BI.ServerCore
{
    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取客户往来信息查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCustomerListQuery(MaPrGetCustomerListQueryReq req)
        {
            // Taken before the channel lookup, so the start time handed to ResultWithLog covers
            // the lookup, the token check and the business call, not only the last of these.
            DateTime runStartDateTime = DateTime.Now;

            // Resolves the caller's channel model. Its Data supplies both the custId tested below
            // and the argument used to create the CyravanBI instance.
            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // The null test comes before the custId read, and || short-circuits, so a missing Data
            // ends the check without a NullReferenceException. A model whose Success is true still
            // takes this branch when custId is 0 or negative; a custId of 0 is handled exactly
            // like a failed lookup.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                // Logs the model's Message under the current method name, here
                // "GetCustomerListQuery". No request or timing is recorded on this path, because
                // it bypasses ResultWithLog.
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                // Returns the channel model itself, so the client receives its Success flag and
                // Message instead of a business result.
                return Result(sysLogChannelModel);
            }
            // The instance must exist before the token check, because ValidateAccessToken takes it
            // as its first argument. It is built from the same Data that passed the custId test.
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // req must be non-null here, since AccessToken is read from it.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                // Unlike the channel failure above, a rejected token is returned through
                // ResultWithLog, so the request, the start time and the method name accompany the
                // validation model.
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Reached only after both checks pass. Every handler in this class passes the false
            // second argument the same way.
            var model = cyravanBI.GetCustomerListQuery(req, false);
            // The business model goes through the same ResultWithLog call as the token failure,
            // whatever its Success value, so both outcomes share one response path.
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// pda获取基础资料
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream PdaRestfulConfig(PdaRestfulConfigReq req)
        {
            // Same timing point as the other handlers, but here it spans only the channel lookup
            // and the business call.
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Same guard as every other handler: Success, non-null Data and a positive custId are
            // all required before any business work.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            // No access token check follows. Once the channel model passes, the request goes
            // straight to CyravanBI, so this method never dereferences req.
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            var model = cyravanBI.PdaRestfulConfig(req, false);
            // The method name recorded here is "PdaRestfulConfig", taken from reflection, so
            // renaming the method changes the label passed to ResultWithLog.
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SheetDelete(MaPrSheetDeleteReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // A failed or incomplete channel lookup returns before any CyravanBI instance exists,
            // so no deletion can be attempted.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // The token check runs before the deletion call, so a rejected token returns without
            // CyravanBI.SheetDelete being invoked.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Reached only with a valid channel and a valid token. The delete outcome is returned
            // as the model's content through ResultWithLog.
            var model = cyravanBI.SheetDelete(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }
    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取有改价权限员工所在门店列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPriceadjustmentBranchList(MaPrGetPriceadjustmentBranchListReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // The same three-part channel guard as above. A custId of exactly 0 fails here even
            // when Success is true.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // A token failure returns here before any branch list is requested from CyravanBI.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Forwards the request unchanged. Any filtering by the caller's price-adjustment
            // rights is left to CyravanBI.GetPriceadjustmentBranchList.
            var model = cyravanBI.GetPriceadjustmentBranchList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取调价单信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPriceadjustmentInfo(MaPrGetPriceadjustmentInfoReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Channel failures go back through Result alone, so the request details are not passed
            // to ResultWithLog on this path.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // The BI instance created just above is passed to the token check, so token validation
            // and the later lookup use the same object.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Runs only when the token check succeeded. The returned model, found or not, is
            // reported the same way.
            var model = cyravanBI.GetPriceadjustmentInfo(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取调价单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPriceadjustmentList(MaPrGetPriceadjustmentListReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Same guard as the other handlers. Its failure path logs only the channel model's
            // Message.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Listing requires a valid token, just like fetching a single price adjustment sheet.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // The whole list request, including any paging or filter fields it carries, is handed
            // to CyravanBI unchanged.
            var model = cyravanBI.GetPriceadjustmentList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 新增调价单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertPriceadjustment(MaPrInsertPriceadjustmentReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Channel checks come before any write. A failure here leaves nothing created.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // The insert is gated by the token, so a caller without a valid AccessToken never
            // reaches the write below.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Creates the price adjustment sheet through CyravanBI. Its success or failure is
            // carried in the returned model, not in this method.
            var model = cyravanBI.InsertPriceadjustment(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 审核调价单(处理)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ApprovePriceadjustment(MaPrApprovePriceadjustmentReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Same channel guard. The order stays channel check, then BI creation, then token
            // check, then business call.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Approval needs a valid token. A failure returns the validation model through
            // ResultWithLog together with the request.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Approval logic lives entirely in CyravanBI.ApprovePriceadjustment. This method only
            // gates and forwards.
            var model = cyravanBI.ApprovePriceadjustment(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 审核采购单(处理)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ApprovePurchaseOrder(MaPrApprovePurchaseOrderReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // Same guard as the price adjustment handlers. Purchase order calls get no extra
            // channel checks.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Purchase order approval is gated by the token in the same way as the price
            // adjustment approval.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Forwards to CyravanBI.ApprovePurchaseOrder with the standard false second argument.
            var model = cyravanBI.ApprovePurchaseOrder(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取采购单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPurchaseOrderList(MaPrGetPurchaseOrderListReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Even a read-only list call requires a valid token here.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // The list request is passed through unchanged, and the model comes back through
            // ResultWithLog.
            var model = cyravanBI.GetPurchaseOrderList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 新增采购单(处理)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertPurchaseOrder(MaPrInsertPurchaseOrderReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // InsertPurchaseOrder and InsertPurchaseOrderForMP take the same request type. This
            // one requires a valid token first.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Reached only after channel and token checks, so the purchase order write never runs
            // for a rejected caller.
            var model = cyravanBI.InsertPurchaseOrder(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 新增采购单(处理)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertPurchaseOrderForMP(MaPrInsertPurchaseOrderReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // For this handler, this channel guard is the only check before the business call.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            // Unlike InsertPurchaseOrder, no ValidateAccessToken call follows. req.AccessToken is
            // never read, so a passing channel model alone admits the request.
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Calls InsertPurchaseOrderForMP on the BI instance, not InsertPurchaseOrder, with the
            // same false argument.
            var model = cyravanBI.InsertPurchaseOrderForMP(req, false);
            // The start time here spans only the lookup and the insert, because no token check ran
            // in between.
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取入库验收通知单单据列表信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetDeliveryReceivingOrilist(MaPrGetDeliveryReceivingOrilistReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // The receiving notice list is token-gated like the other list handlers.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // The full request is forwarded to CyravanBI.GetDeliveryReceivingOrilist. The model it
            // returns becomes the response.
            var model = cyravanBI.GetDeliveryReceivingOrilist(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取出库验收通知单单据信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetDeliveryReturnInfo(MaPrGetDeliveryReturnInfoReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // A single delivery return document is fetched only after the token check succeeds.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // The model from CyravanBI.GetDeliveryReturnInfo is returned through ResultWithLog
            // under the name "GetDeliveryReturnInfo".
            var model = cyravanBI.GetDeliveryReturnInfo(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }
    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取出库验收通知单单据列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetDeliveryReturnList(MaPrGetDeliveryReturnListReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Same token gate as GetDeliveryReturnInfo. A failure returns before any list is
            // built.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Forwards to CyravanBI.GetDeliveryReturnList with the standard false second argument.
            var model = cyravanBI.GetDeliveryReturnList(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取出库验收通知单单据列表上级单据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetDeliveryReturnOrilist(MaPrGetDeliveryReturnOrilistReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Retrieving the parent documents for delivery returns also needs a valid token.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // The request object reaches CyravanBI.GetDeliveryReturnOrilist unchanged.
            var model = cyravanBI.GetDeliveryReturnOrilist(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }

    partial class MerchantAssistantServceImpl
    {
        /// <summary>
        /// 获取出库验收单信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetDeliveryReturnReceivingInfo(MaPrGetDeliveryReturnReceivingInfoReq req)
        {
            DateTime runStartDateTime = DateTime.Now;

            var sysLogChannelModel = GetSysLogChannelByDuplex();
            // The last handler repeats the same channel guard. Any change to that rule has to be
            // made in every handler, because it is written out in each one.
            if (!sysLogChannelModel.Success || sysLogChannelModel.Data == null || sysLogChannelModel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodInfo.GetCurrentMethod().Name, sysLogChannelModel.Message, "");
                return Result(sysLogChannelModel);
            }
            var cyravanBI = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.Cyravan.CyravanBI>.GetInstrance(sysLogChannelModel.Data);

            // Token validation comes before the receiving info lookup, in the same order as the
            // other gated handlers.
            var validateAccessTokenModel = ValidateAccessToken(cyravanBI, sysLogChannelModel.Data, req.AccessToken);
            if (!validateAccessTokenModel.Success)
            {
                return ResultWithLog(sysLogChannelModel.Data, req, validateAccessTokenModel, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
            }

            // Only this final call differs from the other gated handlers. Its model is returned
            // through ResultWithLog with the start time taken on entry.
            var model = cyravanBI.GetDeliveryReturnReceivingInfo(req, false);
            return ResultWithLog(sysLogChannelModel.Data, req, model, runStartDateTime, MethodInfo.GetCurrentMethod().Name);
        }

    }
}
