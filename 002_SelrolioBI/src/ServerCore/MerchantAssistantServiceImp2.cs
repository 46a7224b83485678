/*
 * Exposes supplier, item category, item, barcode, stock, cashier payment, retail return, online
 * pre-order and transfer operations as service calls that each return a Stream. Every method
 * follows one path: note the start time, get a channel from GetSysLogChannelByDuplex, build a
 * CyravanBI from that channel's Data, usually check req.AccessToken with ValidateAccessToken, then
 * pass req to a CyravanBI method and wrap its result with ResultWithLog. A channel failure logs an
 * error and returns through Result. A token failure or a normal result goes through ResultWithLog
 * with the same start time and method name. All per-call values live in locals, so calls running
 * at the same time on one per-session instance share no state set up in this file.
 */
using System;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.BI.Cyravan;
using Newtonsoft.Json.Linq;
using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.BI.ServerCore
{
    [GlobalExceptionHandlerBehaviour(typeof(GlobalExceptionHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
        InstanceContextMode = InstanceContextMode.PerSession,
        UseSynchronizationContext = false, MaxItemsInObjectGraph = int.MaxValue)]
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {

        #region 查询供应商列表
        /// <summary>
        /// 查询供应商列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetSupList(GetSupInfoReq req)
        {
            // Taken first, before the channel lookup, the token check and the BI call. It is
            // passed unchanged to ResultWithLog on both the token-failure and the success paths.
            // The channel-failure path never uses it.
            DateTime beginTime = DateTime.Now;
            // The Data of this channel is the one object later handed to the factory, to
            // ValidateAccessToken and to ResultWithLog, so nothing below can run without a usable
            // channel.
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            // All three conditions must hold to go on: a successful lookup, non-null Data and a
            // custId above zero. For example, Success true with Data.custId 0 still takes this
            // branch, which also keeps later uses of channel.Data from dereferencing null.
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                // Logs channel.Message under the name of the running method, which reflection
                // yields as GetSupList here. Null and an empty string fill the other two
                // arguments.
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                // Result is used instead of ResultWithLog because ResultWithLog takes
                // channel.Data, which may be null on this path. The failed channel model itself is
                // what Result turns into the returned Stream.
                return Result(channel);
            }
            // The BI object is requested from the factory only after the guard, so the channel
            // data it receives is non-null and has a positive custId.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // Validation uses the same BI object and channel data that the query will use, and it
            // runs before bi.GetSupList, so a request with a rejected token never reaches the
            // query.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            // Success is the only field of the validation result read here. The whole result_1 is
            // handed on unchanged when it fails.
            if (!result_1.Success)
            {
                // A rejected token still goes through ResultWithLog with the original request,
                // start time and method name. Failed and successful calls therefore take the same
                // wrapping call, and only the result object differs.
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The request goes to CyravanBI unchanged. Apart from AccessToken, none of its fields
            // are read in this method.
            var result = bi.GetSupList(req);
            // The Stream that callers receive is whatever ResultWithLog builds from the BI result.
            // The method produces no other output.
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询供应商详情
        /// <summary>
        /// 查询供应商详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetSupDetail(GetSupDetailReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            // Same guard as the list query. A lookup that succeeds but yields a custId of -1 is
            // still treated as a channel failure and never reaches the token check.
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The detail query runs only once ValidateAccessToken reports Success. Its result is
            // wrapped as it comes back, with no checks of its own here.
            var result = bi.GetSupDetail(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 更新供应商信息
        /// <summary>
        /// 更新供应商信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream UpdateSupInfo(UpdateSupInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // For this update the token check is the only gate in this method between the caller
            // and the write in bi.UpdateSupInfo. Moving the write above it would let requests with
            // rejected tokens change supplier data.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // Called at most once per request, because both earlier checks return before reaching
            // it.
            var result = bi.UpdateSupInfo(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 更新货品类别
        /// <summary>
        /// 更新货品类别
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream UpdateItemClsInfo(UpdateItemClsInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // Category updates keep the same order as supplier updates: channel guard, then token,
            // then the write.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The result of bi.UpdateItemClsInfo is passed through to ResultWithLog untouched. Any
            // failure it reports reaches the caller through the same wrapper as a success.
            var result = bi.UpdateItemClsInfo(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region  获取条码信息
        /// <summary>
        /// 获取条码信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetBarcodeInfo(GetBarcodeInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // Unlike most methods here, no ValidateAccessToken call sits between building the BI
            // object and this lookup. Any request that passes the channel guard reaches
            // bi.GetBarcodeInfo, and no token in req is checked in this method.
            var result = bi.GetBarcodeInfo(req);

            // With no token step, this is the only ResultWithLog call in the method. The elapsed
            // span from beginTime covers only the channel lookup and the barcode query.
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 获取商品状态列表
        /// <summary>
        /// 获取商品状态列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetItemStatusList(GetItemStatusReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // Both the channel check and the token check must pass before the status list is
            // fetched, and either failure returns early.
            var result = bi.GetItemStatusList(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询商品品牌列表
        /// <summary>
        /// 查询商品品牌列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetItemBrandList(GetItemBrandReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // Validation reads req.AccessToken directly, so req must be non-null here. A null req
            // throws at this point instead of producing a result model.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            var result = bi.GetItemBrandList(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询项目级类别信息 商品列表-类别查询使用
        /// <summary>
        /// 查询项目级类别信息 商品列表-类别查询使用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetItemClsList2(GetItemClsList2Req req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // This wrapper adds nothing to the request or the result. Any shaping of the category
            // list happens inside bi.GetItemClsList2.
            var result = bi.GetItemClsList2(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }
        #endregion
        #region 新增或修改货品信息
        /// <summary>
        /// 新增或修改货品信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream InsertOrUpdateItemInfo(InsertOrUpdateItemInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            // CyravanBI has to be built before the token check because ValidateAccessToken takes
            // it as its first argument.
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // Whether the item is inserted or updated is decided inside bi.InsertOrUpdateItemInfo.
            // This method calls it once and wraps whatever comes back.
            var result = bi.InsertOrUpdateItemInfo(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询商品列表
        /// <summary>
        /// 查询商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetItemList2(GetItemList2Req req)
        {
            // beginTime is local time from DateTime.Now, not UTC, so a span computed from it can
            // be skewed if the clock is adjusted during the call.
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The item list query gets the request exactly as received. Its fields, other than the
            // token, are read only in CyravanBI.
            var result = bi.GetItemList2(req);
            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }
        #endregion
        #region  查询零售库存和进价等信息
        /// <summary>
        /// 查询零售库存和进价等信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetItemStockInfo(GetItemStockInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // Stock and purchase-price data is fetched with only the channel guard before it.
            // There is no ValidateAccessToken step in this method.
            var result = bi.GetItemStockInfo(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 查询商品零售进价成本金额统计
        /// <summary>
        /// 查询商品零售进价成本金额统计，交款界面顶部合计用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetOperBatchSum(GetOperBatchSumReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // Like the stock query, this summary call goes straight from building the BI object to
            // the query. The fields of req are not read here.
            var result = bi.GetOperBatchSum(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询交款记录列表（副柜员）
        /// <summary>
        /// 查询交款记录列表（副柜员）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetOperBatchsumCashierList(GetOperBatchsumCashierListReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // The cashier payment list is the fourth method in this class that skips
            // ValidateAccessToken, after the barcode, stock and summary queries. The other sixteen
            // check the token before calling into CyravanBI.
            var result = bi.GetOperBatchsumCashierList(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 零售退货写删除线（记录流水）
        /// <summary>
        /// 零售退货写删除线（记录流水）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream InsertPosSaleRe1(MaPrInsertPosSaleReReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // The return request is checked the same way as the other writes. A request with a
            // rejected token stops before any return line is written.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // Calls bi.InsertPosSaleRe1. InsertPosSaleRe2 below takes the same
            // MaPrInsertPosSaleReReq type and goes through identical wrapper steps, so the BI
            // method called is the only thing that separates the two.
            var result = bi.InsertPosSaleRe1(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 零售退货写删除线（不记录流水）
        /// <summary>
        /// 零售退货写删除线（不记录流水）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream InsertPosSaleRe2(MaPrInsertPosSaleReReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // Calls bi.InsertPosSaleRe, while the name handed to ResultWithLog is
            // InsertPosSaleRe2, which reflection takes from this method.
            var result = bi.InsertPosSaleRe(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 查询线上预订单列表
        /// <summary>
        /// 查询线上预订单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetPurchaseOrderPlanList(GetPurchaseOrderPlanListReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // The pre-order list is guarded by both checks before any query runs.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The list comes from bi.GetPurchaseOrderPlanList exactly as returned, with no paging
            // or filtering added here.
            var result = bi.GetPurchaseOrderPlanList(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 生成调拨调拨单
        /// <summary>
        /// 生成调拨调拨单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream InsertPurchaseOrderPlan(InsertPurchaseOrderPlanReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // Shares its summary text with InsertPurchaseOrderPlanTransfer, but it takes
            // InsertPurchaseOrderPlanReq and calls bi.InsertPurchaseOrderPlan. The two endpoints
            // are not interchangeable.
            var result = bi.InsertPurchaseOrderPlan(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 查询线上预订单信息Plan
        /// <summary>
        /// 查询线上预订单信息Plan
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetPurchaseOrderPlanInfo(GetPurchaseOrderPlanInfoReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);

            // Reading a single plan still requires a valid token, the same as the list query
            // above.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }

            // The plan information is fetched once and wrapped unchanged.
            var result = bi.GetPurchaseOrderPlanInfo(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 生成调拨调拨单
        /// <summary>
        /// 生成调拨调拨单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream InsertPurchaseOrderPlanTransfer(InsertPurchaseOrderPlanTransferReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // The token is validated before the transfer document is created, so a request with a
            // rejected token writes nothing through bi.InsertPurchaseOrderPlanTransfer.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // Takes InsertPurchaseOrderPlanTransferReq and calls
            // bi.InsertPurchaseOrderPlanTransfer, which is separate from the plain plan insert
            // above despite the shared summary.
            var result = bi.InsertPurchaseOrderPlanTransfer(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 根据请货单，查询请货单商品合计
        /// <summary>
        /// 根据请货单，查询商品合计。用于点击对应请单行后，执行接收
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public System.IO.Stream GetRequestItemSum(GetRequestItemSumReq req)
        {
            DateTime beginTime = DateTime.Now;
            ReturnModel<SysLogChannel> channel = GetSysLogChannelByDuplex();
            if (!channel.Success || channel.Data == null || channel.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, channel.Message, "");
                return Result(channel);
            }
            CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(channel.Data);
            // The totals for the selected request are returned only after the token passes.
            // Callers that go on to receive goods get either a validation failure or the summed
            // items.
            var result_1 = ValidateAccessToken(bi, channel.Data, req.AccessToken);
            if (!result_1.Success)
            {
                return ResultWithLog(channel.Data, req, result_1, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            // The sum is worked out in bi.GetRequestItemSum. This method only gates the call and
            // wraps its result through ResultWithLog.
            var result = bi.GetRequestItemSum(req);

            return ResultWithLog(channel.Data, req, result, beginTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion


    }
}
