/*
 * Exposes twenty service operations, and each one wraps a single CyravanBI call in the same
 * sequence of guards before returning the outcome as a Stream. Every method first records a start
 * time and resolves the caller's channel with GetSysLogChannelByDuplex. It stops with a logged
 * error when that lookup fails, has no data, or has a customer id that is not positive. Otherwise
 * it gets a CyravanBI instance for that channel data. Fourteen methods then validate the request's
 * access token on that instance and return early if validation fails. The chosen result goes back
 * through ResultWithLog, together with the channel data, the request, the start time and the
 * method name.
 */
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;


namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 商家助手调用
    /// </summary>
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        /// <summary>
        /// 插入报价单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertPrintCode(MaPrInsertPrintCodeReq req)
        {
            // The timestamp is taken before any lookup. At either ResultWithLog exit below, the
            // start time passed along therefore predates the channel resolution, the token check
            // and the business call.
            var startTime = System.DateTime.Now;

            // The channel lookup must come first because both the CyravanBI instance and the token
            // check are built from its Data. No later step in the method can run without it.
            var getLogChannel = GetSysLogChannelByDuplex();
            // Operand order matters because of short-circuit evaluation: Data is tested for null
            // before Data.custId is read, so a null Data is never dereferenced. A lookup that
            // reports Success but carries custId 0 or a negative id still takes this branch.
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                // The error is written with a null first argument and the current method's name,
                // and the lookup's own Message is used as the text.
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                // This exit uses Result instead of ResultWithLog because the channel data that
                // ResultWithLog takes may be null here. The failed lookup result itself is what
                // the caller gets back.
                return Result(getLogChannel);
            }
            // One instance, built from the resolved channel data, serves both the token check and
            // the business call.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The validation has to come before the insert so that a request whose token fails
            // never reaches cyravanBI.InsertPrintCode.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                // On a failed check the validation result is returned in place of a business
                // result. It still carries the channel data, the request, the start time and the
                // method name.
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The literal false as the second argument appears in every one of the twenty business
            // calls in this class.
            var result = cyravanBI.InsertPrintCode(req, false);
            // GetCurrentMethod().Name gives the enclosing method's name as a string, here
            // "InsertPrintCode", so each exit tags its output with the operation it belongs to.
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取报价单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintCodeList(MaPrGetPrintCodeListReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            // Same gate as in InsertPrintCode. A failed lookup, missing data or a non-positive
            // customer id each send the request down the error path before any CyravanBI instance
            // exists.
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The token comes from req.AccessToken on the list request, and it is checked against
            // the instance built for this channel.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The request object is forwarded unchanged, and this method adds no filtering of its
            // own to the list query.
            var result = cyravanBI.GetPrintCodeList(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 报价单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintCodeInfo(MaPrGetPrintCodeInfoReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                // As in the other methods, the early exit skips ResultWithLog, so no start time or
                // method name goes back with this failure.
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The detail call below is reached only after this check succeeds. If it fails, the
            // method returns the validation result as it stands.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The full MaPrGetPrintCodeInfoReq is passed through, and the result is handed
            // straight to ResultWithLog without inspection.
            var result = cyravanBI.GetPrintCodeInfo(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 订货入口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPosItemDetail(MaPrGetPosItemDetailReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The pattern matches the earlier methods: validation runs on the same cyravanBI
            // instance that will serve the item-detail request.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Whatever GetPosItemDetail returns is forwarded as is; success and failure of the
            // business call both leave through the same ResultWithLog line.
            var result = cyravanBI.GetPosItemDetail(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 审核生成快速盘点单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ApproveFastStocktaking(MaPrApproveFastStocktakingReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            // Because this check returns early, ApproveFastStocktaking on the BI object runs only
            // for a request whose token passed.
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // This method does nothing after the business call, so whatever state it changes is
            // left to CyravanBI.
            var result = cyravanBI.ApproveFastStocktaking(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 规格查询报表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ReportItemspec(MaPrReportItemspecReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            // The channel gate is identical for report queries. A report can therefore only be
            // built for a channel with a positive customer id.
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The spec report is produced entirely by CyravanBI.ReportItemspec; this layer only
            // chooses between the channel error, the token error and this result.
            var result = cyravanBI.ReportItemspec(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 批发端订货入口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPosVipDetail(MaPrGetPosVipDetailReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The token check here gates GetPosVipDetail just as it gates GetPosItemDetail, each
            // with its own request type.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The request is passed unchanged, together with the same literal false used in the
            // other calls.
            var result = cyravanBI.GetPosVipDetail(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 商品信息查询报表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ReportIteminfo(MaPrReportIteminfoReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // Validation must run before ReportIteminfo, since the early return below is the only
            // thing that stops a rejected token from reaching the report.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The report result is returned through ResultWithLog with this method's own name,
            // which keeps it apart from the other report calls in the output.
            var result = cyravanBI.ReportIteminfo(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存汇总查询表分店
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ReportItemstockBranch(MaPrReportItemstockBranchReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // This branch-level stock report takes its own request type,
            // MaPrReportItemstockBranchReq, separate from the one ReportItemstock uses below.
            var result = cyravanBI.ReportItemstockBranch(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 库存汇总查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ReportItemstock(MaPrReportItemstockReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The check uses the same channel data that built cyravanBI, so the token and the
            // stock query both belong to one channel.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Unlike ReportItemstockBranch above, this call takes MaPrReportItemstockReq; the two
            // methods share no request object.
            var result = cyravanBI.ReportItemstock(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 合并退货单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertPosSaleRe(MaPrInsertPosSaleReReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The validation result is held in vRes here rather than validateToken. The flow is
            // the same: a failure returns before InsertPosSaleRe is called.
            var vRes = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!vRes.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, vRes, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // Only reached with a passing token. The insert result, whether it succeeded or
            // failed, goes back through ResultWithLog.
            var result = cyravanBI.InsertPosSaleRe(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 分类列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemclsList(MaPrGetItemclsListReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            // Category listing sits behind the same access-token requirement as the other
            // token-checked operations.
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The request goes to GetItemclsList unchanged, and its result is returned without any
            // post-processing here.
            var result = cyravanBI.GetItemclsList(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 明细预查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemDetailPre(MaPrGetItemDetailPreReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            // A failed check sends back the validation result; otherwise the pre-query below runs
            // on the same instance.
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // The call result is forwarded directly, so any empty or failing outcome from
            // GetItemDetailPre reaches the caller as is.
            var result = cyravanBI.GetItemDetailPre(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取扇区和密码
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSectorAndPwd(SectorAndPwdReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // From here on there is no access-token validation step. The channel gate above is the
            // only check before GetSectorAndPwd runs.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var result = cyravanBI.GetSectorAndPwd(req, false);
            // Success and failure from the business call leave through this one line, tagged with
            // the method name "GetSectorAndPwd".
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 查询服务器，打印机设置
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintSetting(PrintSettingReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // As in GetSectorAndPwd, the instance goes straight to the business call with no token
            // check in between.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The settings query receives the PrintSettingReq unchanged and its result is returned
            // as is.
            var result = cyravanBI.GetPrintSetting(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 支付账户设置获取数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPayAccount(PayAccountReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // Only the channel check gates this call; no ValidateAccessToken step runs before it.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The account data returned by GetPayAccount is forwarded without change.
            var result = cyravanBI.GetPayAccount(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 充值缴费详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipPayDetail(MaPrGetVipPayDetailReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // No token validation runs before this detail query, unlike InsertVipCost below, whose
            // request goes through ValidateAccessToken first.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var result = cyravanBI.GetVipPayDetail(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 充值缴费提交
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertVipCost(MaPrInsertVipCostReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The submission is token-checked even though the neighbouring GetVipPayDetail is not.
            // The check must stay ahead of InsertVipCost for the early return to keep a rejected
            // token away from it.
            var validateToken = ValidateAccessToken(cyravanBI, getLogChannel.Data, req.AccessToken);
            if (!validateToken.Success)
            {
                return ResultWithLog(getLogChannel.Data, req, validateToken, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            
            // This is reached only after both the channel gate and the token check pass.
            var result = cyravanBI.InsertVipCost(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 登录所有下线
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream UserOffline(UserOfflineReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // UserOffline is reached with only the channel gate in front of it; no access token is
            // validated in this method.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            // The request is forwarded as is, and the outcome is returned through the same
            // ResultWithLog exit as every other operation.
            var result = cyravanBI.UserOffline(req, false);
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 强制用户下线
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ForceUserOffline(ForceUserOfflineReq req)
        {
            var startTime = System.DateTime.Now;

            var getLogChannel = GetSysLogChannelByDuplex();
            if (!getLogChannel.Success || getLogChannel.Data == null || getLogChannel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, getLogChannel.Message);
                return Result(getLogChannel);
            }
            // ForceUserOffline is gated the same way as UserOffline: a resolved channel with a
            // positive customer id, and no token check.
            var cyravanBI = ObjectFactoryHelper<CyravanBI>.GetInstrance(getLogChannel.Data);
            var result = cyravanBI.ForceUserOffline(req, false);
            // Like every other exit that gets this far, the result is returned with the channel
            // data, the request, the start time from the top of the method and the name
            // "ForceUserOffline".
            return ResultWithLog(getLogChannel.Data, req, result, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
}
