/*
 * Exposes service operations on MerchantAssistantServiceImp2. Each one checks the caller's channel
 * and access token, then passes the request to a CyravanBI instance and returns that instance's
 * result as a Stream. Every operation runs the same steps in the same order: record the request
 * time, fetch the channel info, reject it if needed, obtain CyravanBI from the channel data,
 * validate req.AccessToken, run the business call, then return through ResultWithLog. The one
 * exception is a rejected channel, which is logged through SysLogHelper.Error and returned through
 * Result.
 */
#region 

using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {
        /// <summary>
        /// 查询数量小于安全库存的单品信息
        /// </summary>
        public Stream GetFreashPrBillPurchaseOrder(GetFreashPrBillPurchaseOrderReq req)
        {
            #region 参数验证

            // The timestamp is taken before the channel lookup and the token check. The reqTime
            // later passed to ResultWithLog therefore marks a point before all of this method's
            // work.
            var reqTime = DateTime.Now;
            // GetSysLogChannelByDuplex supplies the caller context. Its Data holds the custId
            // checked below, and it is the value used both to obtain CyravanBI and to log the
            // result.
            var sli = GetSysLogChannelByDuplex();
            // Three conditions must all hold to continue: a successful lookup, non-null Data, and
            // a custId above zero. For example, a lookup that succeeds with custId 0 is still
            // rejected. The null test comes before the custId read, and || short-circuits, so a
            // null Data never reaches the property access.
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                // Logs with a null first argument and an empty last argument. This path skips
                // ResultWithLog, so neither req nor reqTime reaches a log call when the channel is
                // rejected.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                // Returns the failed channel result itself, converted to a Stream by Result,
                // instead of any business result.
                return Result(sli);
            }
            // One CyravanBI instance, obtained from ObjectFactoryHelper with the channel data, is
            // used for both the token check and the business call that follows.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            // Token validation must stay ahead of the business call. Moving it after would let the
            // operation run before the token is known to be valid.
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                // A failed token check is still logged through ResultWithLog with the request and
                // start time, and the business call is never reached.
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Passes false as the second argument, as every delegating call in this file does
            // except PayOrder3. The value is fixed here and not read from the request.
            var result = cyravanBi.GetFreashPrBillPurchaseOrder(req, false);
            // Success and failure from the business call both leave through this one ResultWithLog
            // call. The method name comes from MethodBase.GetCurrentMethod, so each operation logs
            // under its own name.
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 根据流转单，得到流转单信息
        /// </summary>
        public Stream GetFreashPrBillPipsOrder(GetFreashPrBillPipsOrderReq req)
        {
            #region 参数验证

            // Same check sequence as GetFreashPrBillPurchaseOrder. Only the request type and the
            // CyravanBI method called differ.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // The result of CyravanBI.GetFreashPrBillPipsOrder is returned as it is, with no
            // further handling in this layer.
            var result = cyravanBi.GetFreashPrBillPipsOrder(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 创建进调存数据
        /// </summary>
        public Stream InsertFreashPrBillPr(InsertFreashPrBillPrReq req)
        {
            #region 参数验证

            // If the token check fails, InsertFreashPrBillPr is not reached, so the insert call
            // only runs for a validated caller.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Forwards the whole InsertFreashPrBillPrReq. Apart from AccessToken, no field of the
            // request is examined here.
            var result = cyravanBi.InsertFreashPrBillPr(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 创建进调存数据
        /// </summary>
        public Stream InsertFreashPrBillPips(InsertFreashPrBillPipsReq req)
        {
            #region 参数验证

            // Shares its summary text with InsertFreashPrBillPr, but takes
            // InsertFreashPrBillPipsReq and calls a different CyravanBI method.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.InsertFreashPrBillPips with the fixed false flag, after the
            // same channel and token checks.
            var result = cyravanBi.InsertFreashPrBillPips(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取具体进货单信息
        /// </summary>
        public Stream GetFreashPrBillCpReport(GetFreashPrBillCpReportReq req)
        {
            #region 参数验证

            // Same steps as the other operations, with GetFreashPrBillCpReportReq as the request.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Returns whatever CyravanBI.GetFreashPrBillCpReport produces, logged together with
            // the request and its start time.
            var result = cyravanBi.GetFreashPrBillCpReport(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 更改订单状态  进货单状态 0未下单 1已下单
        /// </summary>
        public Stream UpdateFreashPrBillStatus(UpdateFreashPrBillStatusReq req)
        {
            #region 参数验证

            // Same channel and token checks run before the status change is attempted.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // The request is forwarded as-is. Any status value it carries is read by
            // CyravanBI.UpdateFreashPrBillStatus, not by this method.
            var result = cyravanBi.UpdateFreashPrBillStatus(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取进货单列表
        /// </summary>
        public Stream GetFreashPrBillCpReportList(GetFreashPrBillCpReportListReq req)
        {
            #region 参数验证

            // The list query goes through the same gate as the single-report query above,
            // GetFreashPrBillCpReport.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetFreashPrBillCpReportList, passing the whole request and
            // the fixed false flag.
            var result = cyravanBi.GetFreashPrBillCpReportList(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取订单受理人
        /// </summary>
        public Stream GetBillShare(GetBillShareReq req)
        {
            #region 参数验证

            // Same check sequence, with GetBillShareReq supplying the access token.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetBillShare. The Stream returned is built by ResultWithLog
            // from that call's result.
            var result = cyravanBi.GetBillShare(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取进货商品详细信息
        /// </summary>
        public Stream GetFreashPrBillCpReportBill(GetFreashPrBillCpReportBillReq req)
        {
            #region 参数验证

            // Same check sequence, with GetFreashPrBillCpReportBillReq as the request.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetFreashPrBillCpReportBill with the fixed false flag.
            var result = cyravanBi.GetFreashPrBillCpReportBill(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 更改明细表和小类关联信息表
        /// </summary>
        public Stream CheckItemSubno(CheckItemSubnoReq req)
        {
            #region 参数验证

            // Same check sequence. No request field other than AccessToken is read before
            // delegating.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.CheckItemSubno, and its result is returned through
            // ResultWithLog unchanged.
            var result = cyravanBi.CheckItemSubno(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取到期付款单
        /// </summary>
        public Stream GetPaymentListsPay(GetPaymentListsPayReq req)
        {
            #region 参数验证

            // Same check sequence, with GetPaymentListsPayReq supplying the token.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetPaymentListsPay with the fixed false flag.
            var result = cyravanBi.GetPaymentListsPay(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 保存订单信息
        /// </summary>
        public Stream PayOrder1(MaPrVipCostAndPayReq req)
        {
            #region 参数验证

            // PayOrder1, PayOrder2 and InsertFlowData all accept MaPrVipCostAndPayReq, so the same
            // request shape reaches three different CyravanBI methods.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.PayOrder1. The logged method name is PayOrder1.
            var result = cyravanBi.PayOrder1(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 保存订单信息
        /// </summary>
        public Stream PayOrder2(MaPrVipCostAndPayReq req)
        {
            #region 参数验证

            // Same checks as PayOrder1 on the same request type.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.PayOrder2, which keeps its logged name separate from
            // PayOrder1 despite the shared request type.
            var result = cyravanBi.PayOrder2(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 保存订单信息
        /// </summary>
        public Stream InsertFlowData(MaPrVipCostAndPayReq req)
        {
            #region 参数验证

            // Same checks. The request type is MaPrVipCostAndPayReq, shared with the two PayOrder
            // operations above.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.InsertFlowData with the fixed false flag.
            var result = cyravanBi.InsertFlowData(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 支付订单单独接口
        /// </summary>
        public Stream PayOrder3(MaPrInsertPosSaleReReq req)
        {
            #region 参数验证

            // Takes MaPrInsertPosSaleReReq, a different request type from PayOrder1 and PayOrder2.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Unlike every other operation here, this call passes only the request, with no false
            // second argument.
            var result = cyravanBi.PayOrder3(req);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 添加门店盘点头表
        /// </summary>
        public Stream InsertStocktaking3(MaPrInsertStocktakingReq req)
        {
            #region 参数验证

            // Same check sequence, with MaPrInsertStocktakingReq as the request.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.InsertStocktaking3, a method of the same name, with the fixed
            // false flag.
            var result = cyravanBi.InsertStocktaking3(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 快速盘点
        /// </summary>
        public Stream InsertFastStocktaking3(MaPrInsertFastStocktakingReq req)
        {
            #region 参数验证

            // Same check sequence, with MaPrInsertFastStocktakingReq as the request.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // This service method's name ends in 3, but it calls CyravanBI.InsertFastStocktaking.
            // The name logged is still InsertFastStocktaking3, because it is read from the current
            // method.
            var result = cyravanBi.InsertFastStocktaking(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 采购单
        /// </summary>
        public Stream GetFreashPrBillPurchaseBillCls(GetFreashPrBillPurchaseBillReq req)
        {
            #region 参数验证

            // Takes GetFreashPrBillPurchaseBillReq. The method names carry a Cls suffix that the
            // request type does not.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetFreashPrBillPurchaseBillCls with the fixed false flag.
            var result = cyravanBi.GetFreashPrBillPurchaseBillCls(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);

            #endregion
        }

        /// <summary>
        /// 获取各业务单据模板及单据审批人
        /// </summary>
        public Stream GetTemplateList(BusinessTemplateReq req)
        {
            // Same check sequence as the other operations, written without the region markers. Its
            // steps and their order are unchanged.
            var reqTime = DateTime.Now;
            var sli = GetSysLogChannelByDuplex();
            if (!sli.Success || sli.Data == null || sli.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, sli.Message, "");
                return Result(sli);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(sli.Data);
            var result1 = ValidateAccessToken(cyravanBi, sli.Data, req.AccessToken);
            if (!result1.Success)
            {
                return ResultWithLog(sli.Data, req, result1, reqTime, MethodBase.GetCurrentMethod().Name);
            }
            // Delegates to CyravanBI.GetTemplateList with the fixed false flag. Its result is
            // returned through ResultWithLog like every other operation's.
            var result = cyravanBi.GetTemplateList(req, false);
            return ResultWithLog(sli.Data, req, result, reqTime, MethodBase.GetCurrentMethod().Name);
        }
    }
}
