/*
 * Exposes merchant-assistant operations in two ways: most methods forward their request as JSON to
 * an HTTP endpoint under AppConfigHelper._merchantassistantUrl and hand back the remote
 * ReturnModel, while GetItemList, GetSalesList and InsertTicket work against the local database
 * through the DI objects created in the constructor. Each forwarding method ends in the same path:
 * serialize req, post it with HttpHelper.PostHttpWithToken, then either deserialize the body or
 * wrap the transport message in a failure with status "-9". Exceptions raised inside the try
 * blocks are logged to the shared _sysLogChannel and turned into "-9" failures. InsertTicket also
 * guards each save with a lock object looked up by sheet number, which carries an expiry time.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// _cyravanDI supplies the repeat-save check and the row deletion used by InsertTicket.
        /// </summary>
        protected CyravanDI _cyravanDI;
        /// <summary>
        /// _itemDI backs GetItemList, and _salesDI backs GetSalesList and the ticket inserts in
        /// InsertTicket.
        /// </summary>
        protected ItemDI _itemDI;
        protected SalesDI _salesDI;
        protected PersonDI _personDI;
        protected BasisDI _basisDI;

        public CyravanBI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
            // Each DI object comes from ObjectFactoryHelper and is given a log channel. They are
            // resolved once, when this CyravanBI is built.
            _cyravanDI = ObjectFactoryHelper<CyravanDI>.GetInstrance(sysLogChannel);
            _itemDI = ObjectFactoryHelper<ItemDI>.GetInstrance(_sysLogChannel);
            _salesDI = ObjectFactoryHelper<SalesDI>.GetInstrance(_sysLogChannel);
            _personDI = ObjectFactoryHelper<PersonDI>.GetInstrance(_sysLogChannel);
            _basisDI = ObjectFactoryHelper<BasisDI>.GetInstrance(_sysLogChannel);
        }

        #region 登陆

        /// <summary>
        /// 权限校验
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<object> ValidateAccessToken(AuthorityVerificationReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<object>();
            // A missing or whitespace-only token is rejected locally with "-9", and no HTTP
            // request is made. Only a non-blank token reaches the remote AuthorityVerification
            // call.
            if (string.IsNullOrWhiteSpace(req.AccessToken))
            {
                return CommonDealReturnModel.Fail(result, "-9", "AccessToken不能为空", null);
            }
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/AuthorityVerification";
                // PostHttpWithToken returns a pair. Item1 tells whether the HTTP exchange
                // succeeded, and Item2 is used as the response body on success and as the error
                // text otherwise.
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    // On transport success the remote ReturnModel is returned as deserialized, so
                    // its own success flag, status and message reach the caller unchanged. A
                    // business failure reported by the remote side is not rewritten to "-9" here.
                    return JsonHelper.ToJsonT<ReturnModel<object>>(res.Item2);
                }
                else
                {
                    // On transport failure Item2 becomes the failure message and the data is null.
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                // An exception from serializing, posting or deserializing is logged and then
                // reported as "-9" with the exception message.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 商家助手获取AccessToken
        /// </summary>
        /// <returns></returns>
        public ReturnModel<object> GetAccessToken(AccessTokenReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<object>();
            try
            {
                // Unlike ValidateAccessToken, no field of req is checked locally, so validation is
                // left entirely to the remote GetAccessToken endpoint.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetAccessToken";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<object>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 商家助手获取最新版本信息
        /// </summary>
        /// <returns></returns>
        public ReturnModel<string> GetAppVersionStatus(AppVersionStatusReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();
            try
            {
                MaPrCheckAppVersion maPrCheckAppVersion = new MaPrCheckAppVersion();
                maPrCheckAppVersion.appVersion = req.CurrVersion;
                // The local CheckAppVersion check runs first, with only appVersion set from
                // req.CurrVersion. If it fails, its own ReturnModel is returned with StatusNo
                // forced to "-9", and the remote endpoint is never called.
                var checkResult = CheckAppVersion(maPrCheckAppVersion);
                if (!checkResult.Success)
                {
                    checkResult.StatusNo = "-9";
                    return checkResult;
                }
                // isMidToApi has to be set before req is serialized in the post below; set any
                // later, it would not appear in the posted JSON.
                req.isMidToApi = "1";//供中间件使用，否则更新包上传路径错误
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetAppVersionStatus";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<string>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 设置登陆状态
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> UserOffline(UserOfflineReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/UserOffline";
                // Follows the same forward-and-unwrap path as the login methods above, with a
                // string payload.
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<string>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 强制用户下线
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> ForceUserOffline(ForceUserOfflineReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();
            try
            {
                // ForceUserOffline differs from UserOffline only in its request type and endpoint
                // path, and it shares the same "-9" fallbacks.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/ForceUserOffline";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<string>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取堂食区域和消费密码配置情况
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<SectorAndPwdResp> GetSectorAndPwd(SectorAndPwdReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<SectorAndPwdResp>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetSectorAndPwd";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    // The body is deserialized straight into ReturnModel<SectorAndPwdResp>. Both
                    // failure paths below return null data, so callers should check the success
                    // flag before reading the response fields.
                    return JsonHelper.ToJsonT<ReturnModel<SectorAndPwdResp>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<SectorAndPwdResp>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<SectorAndPwdResp>(result, "-9", ex.Message, null);
            }
        }
        #endregion

        #region 打印

        /// <summary>
        /// Fetches print settings from the remote GetPrintSetting endpoint, using the same post,
        /// unwrap and "-9" fallback as the login methods.
        /// </summary>
        public ReturnModel<PrintSettingResp> GetPrintSetting(PrintSettingReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<PrintSettingResp>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetPrintSetting";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<PrintSettingResp>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<PrintSettingResp>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<PrintSettingResp>(result, "-9", ex.Message, null);
            }
        }

        #endregion

        #region 支付账户
        /// <summary>
        /// 获取支付账户
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<PayAccountSetPostDataResp> GetPayAccount(PayAccountReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<PayAccountSetPostDataResp>();
            try
            {
                // The remote GetPayAccount response is passed through as
                // ReturnModel<PayAccountSetPostDataResp>, and the failure paths carry null data.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetPayAccount";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<PayAccountSetPostDataResp>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<PayAccountSetPostDataResp>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<PayAccountSetPostDataResp>(result, "-9", ex.Message, null);
            }
        }
        #endregion

        #region 附件列表

        /// <summary>
        /// 获取附件列表
        /// </summary>
        public ReturnModel<List<attachment>> GetAttachmentList(AttachmentReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<attachment>>();
            try
            {
                // GetAttachmentList, GetAttachmentDetail, DeleteAttachment and EditAttachment all
                // post the same AttachmentReq type. Only the endpoint path and the expected Data
                // type differ.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetAttachmentList";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<List<attachment>>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<List<attachment>>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<attachment>>(result, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取附件详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<attachment> GetAttachmentDetail(AttachmentReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<attachment>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetAttachmentDetail";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<attachment>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<attachment>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<attachment>(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<bool> DeleteAttachment(AttachmentReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<bool>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/DeleteAttachment";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<bool>>(res.Item2);
                }
                else
                {
                    // Both failure paths carry false as data, so Data alone cannot tell a failed
                    // call from a remote false; read the success flag and status instead.
                    return CommonDealReturnModel.Fail<bool>(result, "-9", res.Item2, false);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<bool>(result, "-9", ex.Message, false);
            }
        }
        /// <summary>
        /// 修改附件
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<int> EditAttachment(AttachmentReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<int>();
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/EditAttachment";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<int>>(res.Item2);
                }
                else
                {
                    // A transport failure yields data 0, while an exception below yields -1, so
                    // the two kinds of failure can be told apart by Data as well as by message.
                    return CommonDealReturnModel.Fail<int>(result, "-9", res.Item2, 0);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<int>(result, "-9", ex.Message, -1);
            }
        }
        #endregion

        /// <summary>
        /// 校验授权状态
        /// </summary>
        public ReturnModel<object> CheckGrantState(AccessTokenReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<object>();
            try
            {
                // CheckGrantState posts the same AccessTokenReq type as GetAccessToken and differs
                // only in the endpoint it calls.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/CheckGrantState";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<object>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取条码信息
        /// </summary>
        public ReturnModel<string> GetBarcodeInfo(GetBarcodeInfoReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();
            try
            {
                // The barcode information comes back as a plain string in Data, and both failure
                // paths return null.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant/GetBarcodeInfo";
                var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                if (res.Item1)
                {
                    return JsonHelper.ToJsonT<ReturnModel<string>>(res.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail<string>(result, "-9", res.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<string>(result, "-9", ex.Message, null);
            }
        }

        #region 商品

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetItemList(MaPrGetItemListReq req, bool isWcfDuplex = false)
        {
            // The batch size for the item query comes from the customer configuration:
            // CloudApiQueryCount when isWcfDuplex is true, MiddlewareApiQueryCount otherwise, and
            // any QueryCount the caller set is overwritten. This read sits outside the try, so an
            // exception from GetCustConfig reaches the caller instead of becoming "-9".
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
                var dsData = _itemDI.GetSeldaRoItemList(req.ItemNo, req.RowVersion, req.QueryCount, req.BranchNo);
                // The first table of the returned DataSet becomes Data. A null DataSet gives a
                // success with null data, while a DataSet with no tables throws and falls into the
                // retry below.
                return CommonDealReturnModel.Success(result, dsData?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                try
                {
                    // After logging, the query is retried once with a fixed batch of 100. For
                    // example, a configured count of 5000 that throws is retried as 100 with the
                    // same ItemNo, RowVersion and BranchNo, and req keeps the value 100
                    // afterwards.
                    req.QueryCount = 100;
                    var dsData = _itemDI.GetSeldaRoItemList(req.ItemNo, req.RowVersion, req.QueryCount, req.BranchNo);
                    return CommonDealReturnModel.Success(result, dsData?.Tables[0]);
                }
                catch (Exception ex2)
                {
                    SysLogHelper.Error(_sysLogChannel, ex2);
                    // If the retry also fails, both exceptions are logged, but the message
                    // returned is the first exception's, not the retry's.
                    return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message, null);
                }
            }
        }

        #endregion

        #region 销售单

        /// <summary>
        /// 获取销售单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetSalesList(MaPrGetSalesListReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataTable>();
            try
            {
                // The filters from req are passed straight to the DI query with no defaulting
                // here. Unlike GetItemList there is no retry, and the first table of the result is
                // returned.
                var dsData = _salesDI.GetSalesList(req.BeginDate, req.EndDate, req.OperId, req.CustNo,
                        req.PayStatus, req.ItemId, req.SheetNo);
                return CommonDealReturnModel.Success(result, dsData?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message, null);
            }
        }
        #endregion

        #region 制单
        /// <summary>
        /// 商家助手下发销售订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertTicketResp> InsertTicket(MaPrInsertTicketReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<MaPrInsertTicketResp>();
            // The lock object is looked up by the master sheet number and held with Monitor for
            // the rest of the save.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockObj);
            // ExpireDate acts as a repeat-save guard: if it is set and not yet passed, the save is
            // refused with "-9" and the message that it cannot be saved again within 3 seconds.
            if (lockObj.ExpireDate != null && lockObj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertTicketResp>(result, "-9", "3s内不能重复保存", null);
            }
            // Marks the sheet as being saved for the next 3 seconds. For example, a save starting
            // at time t sets an expiry of t+3s, and the finally block clears it when the save
            // ends.
            lockObj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // A non-null result from CheckReCall means the sheet has already produced a
                // document. Its Memo number is returned both in the message and as SheetNo in the
                // data, under status "-31", so callers can tell this case apart from ordinary "-9"
                // failures.
                var checkResult = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_ticket_master");
                if (checkResult != null)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertTicketResp>(result, "-31", "单据已生成，单号" + checkResult.Memo + "，请确认", new MaPrInsertTicketResp { SheetNo = checkResult.Memo });
                }

                // Any master row already stored under this SheetNo is deleted before the new one
                // is inserted, so resending the same ticket replaces the earlier row instead of
                // adding a second one.
                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "SheetNo", req.Master.SheetNo);
                _salesDI.InsertSalesTicketMaster(req.Master);
                // Detail rows are replaced only when the request carries at least one. With a null
                // or empty Detail list, any earlier detail rows for this SheetNo stay in the
                // table.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "SheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertSalesTicketDetail(item);
                    }
                }

                // The DI InsertTicket call runs only after the master and detail rows are written
                // under the same SheetNo. The first element of its result, or null when it returns
                // null or nothing, becomes Data on result.
                CommonDealReturnModel.Success(result, _salesDI.InsertTicket(req.Master.SheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertTicketResp>(result, "-9", ex.Message, null);
            }
            finally
            {
                // ExpireDate is cleared before Monitor.Exit, so the next holder of this lock finds
                // no expiry and can save. This runs after a success, after a failure and after the
                // "-31" return.
                lockObj.ExpireDate = null;
                Monitor.Exit(lockObj);
            }
            // result is returned only after the finally block has released the lock; it was filled
            // by the Success call in the try block.
            return result;
        }
        #endregion


    }
}
