/*
 * Exposes the merchant-assistant service endpoints for sale-ticket payments, item suppliers,
 * stamps, fresh purchase bills and ERP procedure calls, each returning its result as a Stream.
 * Every method runs the same pipeline on its own locals: it records the start time, resolves the
 * caller's channel through GetSysLogChannelByDuplex, and rejects a failed lookup, missing data or
 * a custId of zero or less. It then builds a CyravanBI from that channel data, gates the request,
 * makes one BI call with false as the second argument, and wraps the result with ResultWithLog.
 * The gate is usually an access-token check. RunErpProcedureCommonFuncForMP checks a signature
 * instead, and GetDownStampNew has no gate after the channel check.
 */
#region 业务
using Selrolio.BI.Cyravan;
#endregion


using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.IO;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using System.Reflection;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Selrolio.Model.Sys;
using System.Transactions;
using Newtonsoft.Json.Linq;
using System.Xml.XPath;
using System.Collections.Concurrent;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Selrolio.Model.Erp.Cyravan;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Selrolio.BI.ServerCore
{
    #region 核心服务(WCF服务)
    /// <summary>
    /// Name: MerchantAssistantServiceImp
    /// Date: 2015-05-22 09:30
    /// Description: 商家助手核心服务-服务实现
    /// Version: V1.0.0 
    /// </summary>
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {              
        #region b销售小票3.0 销售支付
        /// <summary>
        /// Returns the sale-ticket payment bill. Its steps are the template that every later method
        /// in this file repeats, so an ordering rule noted here applies to all of them.
        /// </summary>
        public Stream GetSaleTicketPayBill(GetSaleTicketPayBillReq req)
        {
            // The time is captured before the channel lookup and validation run, so ResultWithLog
            // receives the moment the request entered the method.
            var time = System.DateTime.Now;

            // The channel's Data is used three times: as the factory argument for the BI object,
            // as input to token validation, and as the logging context passed to ResultWithLog.
            var channelRes = this.GetSysLogChannelByDuplex();

            // The null test must stay ahead of the custId read, because the || short-circuits and
            // a null Data ends evaluation instead of throwing. A custId of 0 or less is rejected
            // exactly like a failed lookup. For example, a successful lookup with custId 0 still
            // returns here.
            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                // This path logs through SysLogHelper.Error rather than ResultWithLog because no
                // usable channel data exists to pass along. The entry records the channel's own
                // Message under the reflected method name, here "GetSaleTicketPayBill".
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                // The failed channel result itself becomes the response Stream, and no BI object
                // is created on this path.
                return this.Result(channelRes);
            }

            // The BI object has to exist before token validation, because ValidateAccessToken
            // takes it as its first argument together with the channel data.
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                // A failed token check returns before any BI business method runs, so no bill is
                // read or written for that request.
                if (!tokenValidateRes.Success)
                {
                    // Unlike the channel failure, this failure goes through ResultWithLog, so the
                    // rejected request, the channel data and the start time are passed to it with
                    // the validation result.
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Every BI call in this file passes false as its second argument.
            var res = bi.GetSaleTicketPayBill(req, false);

            // The method does not inspect res. A successful result and a failed BI result take the
            // same path back to the caller.
            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Uses the same pipeline to call bi.InsertSaleTicketPay1. InsertSaleTicketPay2 takes the
        /// same request type, so the endpoint a client picks decides which BI method handles an
        /// identical payload.
        /// </summary>
        public Stream InsertSaleTicketPay1(InsertSaleTicketPayReq req)//无修改权限版本1
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            // Built from the same channel data that passed the custId check above.
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }
            // A write call. Its outcome is returned as reported by the BI layer, with no retry or
            // extra check here.
            var res = bi.InsertSaleTicketPay1(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Matches InsertSaleTicketPay1 step for step, except for the BI method it calls.
        /// </summary>
        public Stream InsertSaleTicketPay2(InsertSaleTicketPayReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Only this call differs from InsertSaleTicketPay1.
            var res = bi.InsertSaleTicketPay2(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        #endregion
        #region 移动进销存 订货单 商品供应商部分

        /// <summary>
        /// Returns the item supplier list. It runs the standard pipeline: channel check, token
        /// check, then one BI read.
        /// </summary>
        public Stream GetItemSupListNew(GetItemSupListNewReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }
            // The request goes to the BI layer unchanged once the token has passed.
            var res = bi.GetItemSupListNew(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        /// <summary>
        /// Returns stamp data. The channel check is the only gate here, so the BI call follows
        /// right after the BI object is created.
        /// </summary>
        public System.IO.Stream GetDownStampNew(GetDownStampNewReq req)
        {
            var time = System.DateTime.Now;

            // Calls GetSysLogChannelByDuplex and ResultWithLog without the this qualifier. These
            // are the same instance members the other methods use.
            var channelRes = GetSysLogChannelByDuplex();
            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);

            // Reached for any request whose channel has data with custId above zero;
            // req.AccessToken is not read in this method.
            var res = bi.GetDownStampNew(req, false);

            return ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        #region BM制单 单据

        /// <summary>
        /// Returns a fresh purchase bill. It runs the standard pipeline with an access-token gate.
        /// </summary>
        public Stream GetFreashPrBill(GetFreashPrBillReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Only runs after both the channel check and the token check succeed.
            var res = bi.GetFreashPrBill(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the branch-level view of fresh purchase bills. It follows the same channel and
        /// token steps as GetFreashPrBill.
        /// </summary>
        public Stream GetFreashPrBillBranch(GetFreashPrBillBranchReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The branch request goes to its own BI method.
            var res = bi.GetFreashPrBillBranch(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }
        
        /// <summary>
        /// Returns fresh purchase bill status through the standard pipeline.
        /// </summary>
        public Stream GetFreashPrBillStatus(GetFreashPrBillStatusReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The status result is returned as-is, whether it succeeds or fails.
            var res = bi.GetFreashPrBillStatus(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Updates a fresh purchase bill setting. This is a write endpoint, so the token check that
        /// precedes it is its only caller-level gate.
        /// </summary>
        public Stream UpdateFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The update runs only after both checks pass.
            var res = bi.UpdateFreashPrBillSystemSet(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Runs an ERP procedure through the BI layer, gated by the access token.
        /// RunErpProcedureCommonFuncForMP reaches the same BI method with a different gate.
        /// </summary>
        public Stream RunErpProcedureCommonFunc(RunErpProcedureCommonFuncReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // This is the same BI call that RunErpProcedureCommonFuncForMP makes.
            var res = bi.RunErpProcedureCommonFunc(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 执行ERP通用存储过程，用于给商城请求
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RunErpProcedureCommonFuncForMP(RunErpProcedureCommonFuncReq req)
        {
            // The steps up to creating the BI object match the other endpoints. Only the
            // validation step that follows is different.
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            // Created before the signature check but not used by it. It is only needed for the
            // procedure call at the end.
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            // req.Parms is parsed from JSON into a string-to-string dictionary that is used only
            // as signature input. The BI call below still receives the original req.
            var parms = JsonHelper.ToJsonT<Dictionary<string,string>>(req.Parms);
            //签名验证
            var validateSignRes = ValidateSign(parms, req.AccessToken);
            // req.AccessToken goes to ValidateSign together with the parsed parameters, instead of
            // through ValidateAccessToken. A mismatch ends the request before the procedure runs.
            if (!validateSignRes.Success)
            {
                    // A signature failure is logged through ResultWithLog, the same way a token
                    // failure is logged elsewhere.
                    return ResultWithLog(channelRes.Data, req, validateSignRes, time, MethodBase.GetCurrentMethod().Name);
            }

            // This reaches the same BI method and argument as RunErpProcedureCommonFunc. The two
            // endpoints differ only in how the request is validated.
            var res = bi.RunErpProcedureCommonFunc(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the distribution-branch data for fresh purchase bills through the standard
        /// token-gated pipeline.
        /// </summary>
        public Stream GetFreashPrBillPsBranch(GetFreashPrBillPsBranchReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The BI layer receives the request unchanged.
            var res = bi.GetFreashPrBillPsBranch(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the purchase-request detail lines of a fresh purchase bill.
        /// InsertFreashPrBillPrDetail is the write counterpart that uses the same pipeline.
        /// </summary>
        public Stream GetFreashPrBillPrDetail(GetFreashPrBillPrDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // A read through the BI layer.
            var res = bi.GetFreashPrBillPrDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Inserts purchase-request detail lines. The channel and token checks must both pass
        /// before anything is written.
        /// </summary>
        public Stream InsertFreashPrBillPrDetail(InsertFreashPrBillPrDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The insert outcome is returned without inspection.
            var res = bi.InsertFreashPrBillPrDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the Pi detail lines of a fresh purchase bill, paired with
        /// InsertFreashPrBillPiDetail for writes.
        /// </summary>
        public Stream GetFreashPrBillPiDetail(GetFreashPrBillPiDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Read call, made only after validation.
            var res = bi.GetFreashPrBillPiDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Inserts Pi detail lines. It runs the same two checks ahead of the write.
        /// </summary>
        public Stream InsertFreashPrBillPiDetail(InsertFreashPrBillPiDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Write call. A failure reported by the BI layer still returns through ResultWithLog.
            var res = bi.InsertFreashPrBillPiDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Updates branch detail on a fresh purchase bill through the standard token-gated
        /// pipeline.
        /// </summary>
        public Stream UpdateFreashPrBillBranchDetail(UpdateFreashPrBillBranchDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // The update runs only after the channel and token checks.
            var res = bi.UpdateFreashPrBillBranchDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the Ps detail lines of a fresh purchase bill.
        /// </summary>
        public Stream GetFreashPrBillPsDetail(GetFreashPrBillPsDetailReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // A read through the BI layer, with its result returned as-is.
            var res = bi.GetFreashPrBillPsDetail(req, false);

            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the purchase bill linked to a fresh purchase bill. It is the last endpoint here
        /// and runs the same pipeline as the others.
        /// </summary>
        public Stream GetFreashPrBillPurchaseBill(GetFreashPrBillPurchaseBillReq req)
        {
            var time = System.DateTime.Now;

            var channelRes = this.GetSysLogChannelByDuplex();

            if (!channelRes.Success || channelRes.Data == null || channelRes.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, channelRes.Message, "");
                return this.Result(channelRes);
            }

            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channelRes.Data);
            //token 验证 begin
                var tokenValidateRes = ValidateAccessToken(bi, channelRes.Data, req.AccessToken);
                if (!tokenValidateRes.Success)
                {
                    return this.ResultWithLog(channelRes.Data, req, tokenValidateRes, time, MethodBase.GetCurrentMethod().Name);
                }

            // Gets the linked purchase bill from the BI layer.
            var res = bi.GetFreashPrBillPurchaseBill(req, false);

            // Both success and failure are wrapped by ResultWithLog with the start time captured
            // at entry.
            return this.ResultWithLog(channelRes.Data, req, res, time, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
    }
    #endregion
}
