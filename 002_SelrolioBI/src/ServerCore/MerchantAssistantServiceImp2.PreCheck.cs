/*
 * Exposes RPC entry points that hand pre-stock-check, report-group, membership-card, printing,
 * fresh-bill and purchase requests to a CyravanBI business object. Each method reads the caller's
 * channel log first and stops unless it succeeded with a positive custId. It then builds a
 * CyravanBI from that channel data, checks the request's access token through it, and forwards the
 * request with false as the second argument. Every exit after the channel check goes through
 * ResultWithLog, with the request and the start time. ZhongTaiGetCardExVo is the one method that
 * goes straight from the channel check to the business call.
 */
using System;
using System.IO;
using System.Reflection;
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.ZhongTai;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 木兰数据化服务接口(重构)
    /// </summary>
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {
        /// <summary>
        /// 获取预商品盘点架子列表(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetPreCheckShelfList(PreStockCheckReq req)
        {
            // Taken before any check, so ResultWithLog gets the arrival time of the request on
            // every exit, including a rejected token.
            DateTime RequestDatetime = DateTime.Now;
            // The channel result carries the customer context that every later step needs. The
            // factory, the token check and the logging all take syslog.Data.
            var syslog = GetSysLogChannelByDuplex();
            // The order of the conditions matters because || short-circuits. Data is tested for
            // null before custId is read, so a null Data never throws. A custId of 0 or any
            // negative value is rejected the same way as a failed channel.
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                // ResultWithLog cannot be used here because there is no valid Data to log against,
                // so the error is logged by method name alone. GetCurrentMethod().Name yields the
                // public method name, so renaming a method changes the label in the logs.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                // Serializes the failed channel result itself into the response stream. The caller
                // therefore receives syslog.Message rather than a business payload.
                return Result(syslog);
            }
            // Must follow the channel check, because the instance is built from syslog.Data. A
            // null Data would reach the factory otherwise.
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            // The token is validated by the business object, using the channel data and
            // req.AccessToken. The business object must exist first, which fixes the order of
            // these two steps.
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                // A rejected token is still written through ResultWithLog with the request. Denied
                // calls therefore leave the same kind of log entry as served ones.
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // The business result is not inspected here. A failure inside GetPreCheckShelfList
            // reaches the caller through the same return as a success.
            var otherResult1 = cyravanBi.GetPreCheckShelfList(req, false);

            // Success and business failure share one logging path, so the log entry for a call
            // never depends on its outcome.
            return ResultWithLog(syslog.Data, req, otherResult1, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 盘点时调用获取的预商品盘点架子列表(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetPreCheckListsWhenStockTaking(PreStockCheckWhenStockTakingReq req)
        {
            // Follows the same gate-then-delegate sequence as GetPreCheckShelfList. Only the
            // request type and the forwarded call differ.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // PreStockCheckWhenStockTakingReq is also the request type of
            // GetPreCheckDetailWhenStockTaking and UpdatePreCheckShelf, so one request shape
            // serves the list, detail and update calls.
            var otherResult1 = cyravanBi.GetPreCheckListsWhenStockTaking(req, false);
            
            return ResultWithLog(syslog.Data, req, otherResult1, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 盘点时调用获取预商品盘点信息[ma_GetPreCheckDetailWhenStockTaking](RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetPreCheckDetailWhenStockTaking(PreStockCheckWhenStockTakingReq req)
        {
            // The reflected method name used in both logging calls is
            // GetPreCheckDetailWhenStockTaking. It matches the CyravanBI method it forwards to.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // The detail is returned exactly as CyravanBI produced it. No filtering or reshaping
            // happens at this layer.
            var otherResult = cyravanBi.GetPreCheckDetailWhenStockTaking(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 更新[ma_marketpricing_shelf]并回写上下架状态(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream UpdatePreCheckShelf(PreStockCheckWhenStockTakingReq req)
        {
            // The pattern is the same for this write operation. Nothing at this layer separates
            // reads from updates.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Any update and status write-back happen inside CyravanBI. The whole request object
            // is also passed to ResultWithLog after the call.
            var otherResult = cyravanBi.UpdatePreCheckShelf(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品分类配置列表 (RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetReportGroupSet(MaPrReportGroupSetReq req)
        {
            // Accepts MaPrReportGroupSetReq. The token is read from req.AccessToken, so the
            // request model must carry it.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Returns the group configuration list as produced by the business layer.
            var otherResult = cyravanBi.GetReportGroupSet(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品分类自定义条件列表 (RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetReportGroupCondition(MaPrReportGroupConditionReq req)
        {
            // Takes the same gating steps as the other report-group methods. Each method creates
            // its own CyravanBI instance per call.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Returns the custom condition list unchanged from CyravanBI.
            var otherResult = cyravanBi.GetReportGroupCondition(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 通用的分类报表调取(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetReportGroupDataCommon(MaPrReportGroupDataCommonProcedureReq req)
        {
            // Takes the procedure-style request MaPrReportGroupDataCommonProcedureReq. It reaches
            // CyravanBI unchanged once the channel and token checks pass.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // All report output comes from this one forwarded call. This layer adds no paging or
            // shaping.
            var otherResult = cyravanBi.GetReportGroupDataCommon(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// V3新会员卡充值(直接充中心和省钱卡)(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream InsertDepositMoneyInVipCard(MaPrInsertVipDepositMoneyReq req)
        {
            // The deposit is only attempted after both the channel check and the token check
            // succeed. An earlier return means no call to InsertDepositMoneyInVipCard is made.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // The outcome of the deposit comes back from CyravanBI and is logged with the full
            // request by ResultWithLog.
            var otherResult = cyravanBi.InsertDepositMoneyInVipCard(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 销售小票打印 [Insert_AgrpGather]
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream InsertAgrpGather(InsertAgrpGatherReq req)
        {
            // Takes InsertAgrpGatherReq. The flow is identical to the other forwarding methods:
            // channel check, factory, token check, delegate.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Passes false like every business call in this file. What false selects is decided
            // inside CyravanBI.
            var otherResult = cyravanBi.InsertAgrpGather(req,false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 厨打打印获取网店订单数据(RPC协议)
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetCookPrint(CookPrintReq req)
        {
            // The CookPrintReq must carry AccessToken, because it is read before anything is
            // forwarded.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Returns the order data for printing as CyravanBI produced it.
            var otherResult = cyravanBi.GetCookPrint(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 创建待备货单[FreashPrBill_Insert_itemsup]
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream FreashPrBill_Insert_itemsup(freashPrBill_insert_itemsupReq req)
        {
            // The public method keeps the name FreashPrBill_Insert_itemsup. That reflected name is
            // what appears in the error and result logs.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Forwards to the CyravanBI method of the same name with the same
            // freashPrBill_insert_itemsupReq instance.
            var otherResult = cyravanBi.FreashPrBill_Insert_itemsup(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 配送确认[FreashPrBill_Insert_itemstock］
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream FreashPrBill_Insert_itemstock(freashPrBill_insert_itemstockReq req)
        {
            // Mirrors FreashPrBill_Insert_itemsup. Only the request type and the forwarded call
            // change.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // The CyravanBI result is passed through untouched to ResultWithLog.
            var otherResult = cyravanBi.FreashPrBill_Insert_itemstock(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 柜序单赠送货款[InsertOperRoles]
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream InsertOperRoles(InsertOperRolesReq req)
        {
            // Takes InsertOperRolesReq. The token check happens before anything is forwarded.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // The insert happens only in CyravanBI.InsertOperRoles. This method neither retries
            // nor inspects the result.
            var otherResult = cyravanBi.InsertOperRoles(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 直接充值套餐数据拆分[VipCzSuitReq]
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream GetVipCzSuit(VipCzSuitReq req)
        {
            // Takes VipCzSuitReq. The channel and token gates are the same as for the deposit
            // method.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }

            // Returns whatever CyravanBI.GetVipCzSuit returns, logged together with the request.
            var otherResult = cyravanBi.GetVipCzSuit(req,false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// 发起进货[Insert_PurchaseAcBill]
        /// </summary>
        /// <param name="req">Model</param>
        /// <returns></returns>
        public Stream InsertPurchaseACBill(InsertPurchaseACBillReq req)
        {
            // Same flow as the other methods, but with different local names. The channel result
            // is requestLog and the token check is result1.
            DateTime RequestDatetime = DateTime.Now;
            var requestLog = GetSysLogChannelByDuplex();
            if (!requestLog.Success || requestLog.Data == null || requestLog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, requestLog.Message);
                return Result(requestLog);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(requestLog.Data);
            // Here result1 holds the token-check outcome. It gates the call below exactly as
            // result does elsewhere.
            var result1 = ValidateAccessToken(cyravanBi, requestLog.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(requestLog.Data, req, result1, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }
            // In this method result is the business outcome, not the token check, unlike the other
            // methods in this file.
            var result = cyravanBi.InsertPurchaseACBill(req, false);
            return ResultWithLog(requestLog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 进货补货安排[InsertGoodsArrange]
        /// </summary>
        /// <param name="req">Model</param>
        /// <returns></returns>
        public Stream InsertGoodsArrange(InsertGoodsArrangeReq req)
        {
            // Takes InsertGoodsArrangeReq. Channel and customer validation come before anything is
            // created.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }
            // The arrangement is written only by CyravanBI.InsertGoodsArrange. Its result is
            // returned as-is.
            var otherResult = cyravanBi.InsertGoodsArrange(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        ///  退货通知[InsertReturnPlan]
        /// </summary>
        /// <param name="req">Model</param>
        /// <returns></returns>
        public Stream InsertReturnPlan(InsertPurchaseOrderPlanReq req)
        {
            // The request type is InsertPurchaseOrderPlanReq, even though the forwarded call is
            // InsertReturnPlan. The CyravanBI method accepts this type directly.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            CyravanBI cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data);
            var result = ValidateAccessToken(cyravanBi, syslog.Data, req.AccessToken);
            if (!result.Success)
            {
                return ResultWithLog(syslog.Data, req, result, RequestDatetime, MethodBase.GetCurrentMethod().Name);
            }
            // A failure inside CyravanBI reaches the caller through ResultWithLog, the same as a
            // success.
            var otherResult= cyravanBi.InsertReturnPlan(req, false);
            return ResultWithLog(syslog.Data, req, otherResult, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 中泰会员卡获取全面信息
        /// </summary>
        /// <param name="req">请求Model</param>
        /// <returns></returns>
        public Stream ZhongTaiGetCardExVo(SsPrGetVipDetailRequest req)
        {
            // Only the channel check guards this method. No ValidateAccessToken call sits between
            // it and the business call.
            DateTime RequestDatetime = DateTime.Now;
            var syslog = GetSysLogChannelByDuplex();
            if (!syslog.Success || syslog.Data == null || syslog.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, syslog.Message);
                return Result(syslog);
            }
            // The CyravanBI instance is created and used inline and is not kept. It is built from
            // the same syslog.Data that ResultWithLog receives below.
            var resp = ObjectFactoryHelper<CyravanBI>.GetInstrance(syslog.Data).ZhongTaiGetCardExVo(req,false);
            return ResultWithLog(syslog.Data, req, resp, RequestDatetime, MethodBase.GetCurrentMethod().Name);
        }

    }
}
