/*
 * Exposes merchant-assistant service endpoints that pass each request to a CyravanBI instance and
 * return the outcome as a Stream. Every method first notes a start time and resolves the caller's
 * SysLogChannel with GetSysLogChannelByDuplex. It rejects the call if that lookup fails or has no
 * positive custId, then builds a CyravanBI for the channel and usually checks req.AccessToken. It
 * then calls the CyravanBI method of the same name with false as second argument. Channel failures
 * return through Result only; later outcomes go through ResultWithLog with channel, request,
 * result, start time and method name.
 */
using Selrolio.BI.Cyravan;
using Selrolio.DI;
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Api;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 商户助手服务
    /// 
    /// 本实体类命名规范：机构缩写+产品缩写+模块名称
    /// 本实体命名：掌柜通+商户助手+MerchantAssistantServceImplement
    /// 
    /// </summary>
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {

        /// <summary>
        /// 获取商品最近售价表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemSmPriceList(MaPrGetItemSmPriceListReq req)
        {
            // The start time is taken before the channel lookup, so the time passed to
            // ResultWithLog spans the lookup, the token check and the query together.
            DateTime start = DateTime.Now;
            // The channel is resolved again on every call and is not cached in this class, so
            // every later step depends on this lookup's Data.
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            // Three cases count as no usable customer: a failed lookup, a null channel, or a
            // custId of zero or below. For example, custId 0 stops here even when Success is true.
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                // No usable channel exists, so the error is logged with null in its place. The
                // method name comes from reflection (here "GetItemSmPriceList"). This path returns
                // through Result, so the start time and request are not passed on.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // The factory is given the resolved channel, so the CyravanBI that runs the query is
            // tied to that customer.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // ValidateAccessToken takes bi, so it can only run after the instance is built. Moving
            // the check earlier would need another way to reach the token store.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                // A rejected token still goes through ResultWithLog with the validation result, so
                // the caller's request and timing are handed on just as for a successful query.
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // Only reached once both the channel and the token pass. The ReturnModel from bi is
            // passed on as it is, including its Success flag and Message.
            ReturnModel<List<MaPrGetItemSmPriceListResp>> rt = bi.GetItemSmPriceList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品明细表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSalesDetail(MaPrGetSalesDetailReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            // Same gate as the other endpoints: the request is refused unless the channel lookup
            // succeeded and has a positive custId.
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The sales detail query is never run for a request whose token fails validation; the
            // failed validation result is what the caller receives.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The detail rows come back as a typed list of MaPrGetSalesDetailResp rather than a
            // DataTable.
            ReturnModel<List<MaPrGetSalesDetailResp>> rt = bi.GetSalesDetail(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品供应商列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemSupList(MaPrGetItemSupListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            // A channel failure here is logged under the name "GetItemSupList", taken from
            // reflection rather than written as a literal.
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The token must belong to the resolved channel's bi instance, so a token for another
            // customer would be checked against this customer's data.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The supplier list is wrapped in ReturnModel; when it fails, its Message reaches
            // ResultWithLog without change.
            ReturnModel<List<MaPrGetItemSupListResp>> rt = bi.GetItemSupList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 根据门店仓库查询出门店商品库存表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetWarehouseItemPriceList(MaPrGetWarehouseItemPriceListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // The warehouse stock and price query runs on the CyravanBI built for this channel's
            // customer.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The result is a typed list of MaPrGetWarehouseItemPriceListResp; any filtering by
            // store or warehouse happens inside bi using the fields of req.
            ReturnModel<List<MaPrGetWarehouseItemPriceListResp>> rt = bi.GetWarehouseItemPriceList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品单位列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemUnitList(MaPrGetItemUnitListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // GetItemUnitList and GetItemUnitListRe take the same request type and pass the same
            // checks; they differ only in which bi method runs.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // Unit rows come back as an untyped DataTable, so the column layout is set by bi, not
            // by a response class.
            ReturnModel<DataTable> rt = bi.GetItemUnitList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品单位列表（定制）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemUnitListRe(MaPrGetItemUnitListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // The custom variant builds its own bi instance and does not reuse anything from
            // GetItemUnitList.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // bi.GetItemUnitListRe also returns a DataTable, so callers of either unit endpoint
            // receive tabular data whose columns are set in bi.
            ReturnModel<DataTable> rt = bi.GetItemUnitListRe(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取操作员列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetOperatorList(MaPrGetOperatorListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // The operator list is fetched per customer through this channel's bi instance.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // Operators are returned as a DataTable, like the unit and region lists, rather than a
            // typed list.
            ReturnModel<DataTable> rt = bi.GetOperatorList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 门店_员工授权表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetOperGrant(MaPrGetOperGrantReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // Unlike most endpoints here, no ValidateAccessToken call follows. Any request from a
            // resolved channel reaches bi.GetOperGrant whatever its token holds.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The grant rows are returned as a typed list of MaPrGetOperGrantResp and logged like
            // the token-checked endpoints.
            ReturnModel<List<MaPrGetOperGrantResp>> rt = bi.GetOperGrant(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取付款方式表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPaymentList(MaPrGetPaymentListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The payment-method list is only queried after the token passes; a failed check
            // returns validateRt instead.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // Payment methods come back as a typed list of MaPrGetPaymentListResp.
            ReturnModel<List<MaPrGetPaymentListResp>> rt = bi.GetPaymentList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取经营区划列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetRegionList(MaPrGetRegionListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // Region data is looked up through the customer-specific bi, so different customers
            // can receive different region lists.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The region list is a DataTable handed to ResultWithLog without any reshaping.
            ReturnModel<DataTable> rt = bi.GetRegionList(req, false);

            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 插入零售单 返回受影响数量
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertTicketOrder(MaPrInsertTicketOrderReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // This endpoint writes data, so the token check below decides whether
            // bi.InsertTicketOrder is called at all. A rejected token means no insert is
            // attempted.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The insert outcome is a single MaPrInsertTicketOrderResp rather than a list, and it
            // is handed on exactly as bi returns it.
            ReturnModel<MaPrInsertTicketOrderResp> rt = bi.InsertTicketOrder(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取发货日志列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSalesOrderOriList(MaPrGetSalesOrderOriListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // GetSalesOrderOriList and GetSalesOriList share a summary but take different request
            // types and call different bi methods.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The result is a typed list of MaPrGetSalesOrderOriListResp.
            ReturnModel<List<MaPrGetSalesOrderOriListResp>> rt = bi.GetSalesOrderOriList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取发货日志列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSalesOriList(MaPrGetSalesOriListReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // Same channel and token gate as GetSalesOrderOriList, with its own bi instance.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }

            // The result is a typed list of MaPrGetSalesOriListResp, separate from the order-based
            // variant above.
            ReturnModel<List<MaPrGetSalesOriListResp>> rt = bi.GetSalesOriList(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取参数设备机器码是否被绑定
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetMachineCode(GetMachineCodeReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // No token check follows, so a machine code can be looked up by any request from a
            // resolved channel.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The lookup returns one MaDeviceImeiResp rather than a list, describing the device
            // for the given request.
            ReturnModel<MaDeviceImeiResp> rt = bi.GetMachineCode(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        ///获取sqlserver服务器时间
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSqlServerTime(SqlServerTimeReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // No token check follows here either; the server time is read through the customer's
            // bi once the channel is resolved.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);

            // The type is left to var; whatever bi.GetSqlServerTime returns is passed straight to
            // Result.
            var sqlServerTime = bi.GetSqlServerTime(req, false);
            // This endpoint returns through Result instead of ResultWithLog, so the start time,
            // the channel, the request and the method name are not passed on.
            return Result(sqlServerTime);
        }

        /// <summary>
        ///获取收银员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCashier(MaPrGetCashierReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // The cashier list is fetched without an access token check, gated only by a resolved
            // channel with a positive custId.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // Cashiers come back as a typed list of MaPrGetCashierResp.
            ReturnModel<List<MaPrGetCashierResp>> rt = bi.GetCashier(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        ///登记收银员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RegeditCash(MaPrRegeditCashReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // Registering a cashier writes data, so a failed token check stops the call before
            // bi.RegeditCash runs.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }
            // The registration outcome is a ReturnModel carrying a string rather than a structured
            // response.
            ReturnModel<string> rt = bi.RegeditCash(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        ///获取app更新信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetAppVersionStatus(AppVersionStatusReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            // App update status is available without an access token; only the channel and its
            // custId are checked.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // The update information comes back as a string inside ReturnModel and goes through
            // ResultWithLog like the other endpoints.
            ReturnModel<string> rt = bi.GetAppVersionStatus(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 销售单审核
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ApproveSalesOrder(MaPrApproveSalesOrderReq req)
        {
            DateTime start = DateTime.Now;
            ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
            if (!result.Success || result.Data == null || result.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                return Result(result);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
            // Sales order approval changes state, and it runs only after the token passes;
            // otherwise the validation failure is returned and bi.ApproveSalesOrder is never
            // called.
            ReturnModel<object> validateRt = ValidateAccessToken(bi, result.Data, req.AccessToken);
            if (!validateRt.Success)
            {
                return ResultWithLog(result.Data, req, validateRt, start, MethodBase.GetCurrentMethod().Name);
            }
            // The approval outcome is a ReturnModel of string, passed on unchanged to
            // ResultWithLog with the request and start time.
            ReturnModel<string> rt = bi.ApproveSalesOrder(req, false);
            return ResultWithLog(result.Data, req, rt, start, MethodBase.GetCurrentMethod().Name);
        }
    }
}
