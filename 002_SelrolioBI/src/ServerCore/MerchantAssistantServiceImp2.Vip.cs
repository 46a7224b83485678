/*
 * Exposes service endpoints that each take a typed request, delegate it to the CyravanBI method of
 * the same name, and return the reply as a Stream. Each endpoint follows one sequence: record the
 * start time, resolve the caller's channel data with GetSysLogChannelByDuplex, get a CyravanBI
 * instance for that data, check the request's access token where applicable, then make the
 * business call. Token rejections and business results both go back through ResultWithLog with the
 * channel data, the request and the start time. A failed channel lookup is written to the error
 * log and returned through Result instead. The two WPT order endpoints skip the access-token step,
 * and these methods keep no fields of their own, working only on locals.
 */
using System;
using Newtonsoft.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Selrolio.Lib.Helper;
using System.IO;
using Selrolio.Model.Erp;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Timers;
using Quartz.Impl;
using Quartz;
using Selrolio.BI.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Erp.Cyravan;
using Quartz.Listener;

namespace Selrolio.BI.ServerCore {
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2 {

        #region 联盟门店余额交互

        /// <summary>
        /// The order of steps matters here and in every sibling endpoint: the channel data must be
        /// resolved first, because both the CyravanBI instance and the token check take ret.Data as
        /// input.
        /// </summary>
        public Stream GetLeagueBranchCredit(GetLeagueBranchCreditReq req) {
            // Captured before the channel lookup, so the start time handed to ResultWithLog comes
            // before every later step of the request, including the lookup and the token
            // validation.
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            // The three conditions short-circuit left to right, so ret.Data.custId is read only
            // once ret.Data is known to be non-null; a custId of zero or below is handled the same
            // way as a failed lookup.
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0) {
                // The method name is read by reflection at run time, so the log entry names this
                // endpoint without a hard-coded string, and ret.Message carries the lookup's own
                // failure text.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                // Result is used here rather than ResultWithLog because ResultWithLog takes
                // ret.Data as its first argument, and on this path that data may be null or lack a
                // usable customer id.
                return Result(ret);
            }
            // The instance is requested with the resolved channel data, so the token check and the
            // business call below both run against the same customer context.
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);

            // Validation comes before any business work, so if it fails, the CyravanBI business
            // method below is never called.
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success) {
                // A rejected token does not go through SysLogHelper.Error; it is returned through
                // ResultWithLog with the request and the start time, the same path that successful
                // calls take.
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }

            // Each business call in this file passes the literal false as its second argument, and
            // the object CyravanBI returns goes straight into ResultWithLog.
            var retResult = _CyravanManagerImp.GetLeagueBranchCredit(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        #endregion
        #region 获取门店商品信息
        /// <summary>
        /// Each endpoint repeats the guard sequence inline instead of sharing a helper, so a change
        /// to the channel or token handling in one method does not reach the others.
        /// </summary>
        public Stream GetDcBranchItemQty(GetDcBranchItemQtyReq req)
        {
            // Keep this as the first statement if steps are added, so every endpoint hands
            // ResultWithLog a start time taken at the same point in the call.
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);

            // Precondition: req must be non-null, since its AccessToken is read here, after the
            // channel check has already succeeded.
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }

            // Reached only when both the channel lookup and the token check succeeded.
            var retResult = _CyravanManagerImp.GetDcBranchItemQty(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 保存会员信息
        /// <summary>
        /// Passes an InsertVipInfoReq to CyravanBI.InsertVipInfo. Because the token check comes
        /// first, a rejected call reaches ResultWithLog without the insert method ever running.
        /// </summary>
        public Stream InsertVipInfo(InsertVipInfoReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                // Every channel-failure path in this file passes null as the first argument to
                // SysLogHelper.Error, so only the method name and ret.Message identify the
                // failure.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            // The instance is fetched on each call and held only in this local, so nothing ties
            // one request's CyravanBI object to the next.
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            var retResult = _CyravanManagerImp.InsertVipInfo(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 获取会员信息
        /// <summary>
        /// Follows the same sequence as InsertVipInfo, and only the request type and the delegated
        /// CyravanBI method differ.
        /// </summary>
        public Stream GetVipDetail(GetVipDetailReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                // Returning here means neither ObjectFactoryHelper nor CyravanBI is touched for a
                // request whose channel cannot be resolved.
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            var retResult = _CyravanManagerImp.GetVipDetail(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 进销存
        /// <summary>
        /// 查询会员类型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipType(GetVipTypeReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            // For example, a lookup that reports Success but carries custId 0 still takes this
            // branch and returns through Result, with no token check.
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                // The token result, not the channel result, is what ResultWithLog receives here,
                // so the reply reflects the validation failure.
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            var retResult = _CyravanManagerImp.GetVipType(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipList(GetVipListReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            // The same three-part test as the other endpoints; a change to what counts as a valid
            // channel has to be repeated in each method.
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The list query is delegated whole to CyravanBI, and this method adds nothing to the
            // request or the reply.
            var retResult = _CyravanManagerImp.GetVipList(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 获取会员卡相关资料：余额
        /// <summary>
        /// 获取会员卡列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCounterList(GetCounterListReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            // The instance depends only on ret.Data, so two requests resolved to the same channel
            // data are handed the same input here.
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            var retResult = _CyravanManagerImp.GetCounterList(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取会员卡详细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCounterDetail(GetCounterDetailReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // Runs only when the token check passed, and its result is logged with the original
            // request object.
            var retResult = _CyravanManagerImp.GetCounterDetail(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 保存会员卡资料
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertCounterInfo(InsertCounterInfoReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The save is delegated to CyravanBI.InsertCounterInfo only after both gates pass, so
            // a bad token or an unresolved channel leaves the save uncalled.
            var retResult = _CyravanManagerImp.InsertCounterInfo(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region  标准POS
        /// <summary>
        /// 2.3	获取验证门店账号信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBranchList2(MaPrGetBranchListReq2 req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            // The token is checked against the same channel data used to build the instance, not
            // against data taken from the request itself.
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            var retResult = _CyravanManagerImp.GetBranchList2(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 2.2	获取门店商品明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPosItemDetailList(MaPrGetPosItemDetailReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The request object is forwarded as received, and this method does not inspect or
            // change its fields beyond AccessToken.
            var retResult = _CyravanManagerImp.GetPosItemDetailList(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 2.4	获取商品单位列表 (升级)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemUnitList2(GetItemUnitList2Req req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The unchanged CyravanBI result goes to ResultWithLog together with the reflected
            // method name.
            var retResult = _CyravanManagerImp.GetItemUnitList2(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取门店商品规格信息 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemSubnoList(GetItemSubnoListReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // Like the other delegated calls, it receives false as its second argument.
            var retResult = _CyravanManagerImp.GetItemSubnoList(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 1.11	获取营业员列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetClerList(GetClerListReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The request is forwarded unchanged to GetClerList on the CyravanBI instance.
            var retResult = _CyravanManagerImp.GetClerList(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 1.27	添加修改商品具体单位信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream UpdateItemUnit(UpdateItemUnitReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The update runs only after both gates pass, so a failed lookup or token check leaves
            // UpdateItemUnit uncalled.
            var retResult = _CyravanManagerImp.UpdateItemUnit(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 1.28	根据输入条件获取商品信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemInfo2(GetItemInfo2Req req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The reply is logged and returned through the same ResultWithLog overload used by the
            // rest of the file.
            var retResult = _CyravanManagerImp.GetItemInfo2(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }


        #endregion

        #region 网批通WPT订单流程交互/微商城交货指引线下商城自提
        /// <summary>
        /// Unlike the endpoints above, this one goes from the channel check straight to CyravanBI,
        /// so the channel lookup and its custId test are the only gate in this method.
        /// </summary>
        public Stream UpdateWPTOrderStatus(UpdateWPTOrderStatusReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }

            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);

            // req is not dereferenced in this method, so it reaches UpdateWPTOrderStatus as
            // received, a null request included.
            var retResult = _CyravanManagerImp.UpdateWPTOrderStatus(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same shape as UpdateWPTOrderStatus: a channel check, then the CyravanBI call, with no
        /// access-token step in between.
        /// </summary>
        public Stream GetWPTOrderDetailForApp(GetOrderDetailForAppReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }

            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);

            // Without a token check, any request whose channel resolves to a positive custId
            // reaches this call.
            var retResult = _CyravanManagerImp.GetWPTOrderDetailForApp(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        /// <summary>
        /// Returns to the token-checked sequence used by most endpoints in this file, after the two
        /// WPT methods above.
        /// </summary>
        public Stream InsertGARNOREXOrder(InsertGARNOREXOrderReq req)
        {
            DateTime startTime = DateTime.Now;
            var ret = GetSysLogChannelByDuplex();
            if (!ret.Success || ret.Data == null || ret.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, ret.Message);
                return Result(ret);
            }
            CyravanBI _CyravanManagerImp = ObjectFactoryHelper<CyravanBI>.GetInstrance(ret.Data);
            //验证accessToken
            var retAccToken = ValidateAccessToken(_CyravanManagerImp, ret.Data, req.AccessToken);
            if (!retAccToken.Success)
            {
                return ResultWithLog(ret.Data, req, retAccToken, startTime, MethodBase.GetCurrentMethod().Name);
            }
            // The order insert is attempted only after the channel and the access token have both
            // been accepted, and its result goes to ResultWithLog like every other business call
            // here.
            var retResult = _CyravanManagerImp.InsertGARNOREXOrder(req, false);
            return ResultWithLog(ret.Data, req, retResult, startTime, MethodBase.GetCurrentMethod().Name);
        }
    }
}
