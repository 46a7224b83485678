/*
 * Exposes service endpoints that return a Stream, and every one of them runs the same request
 * pipeline. Each captures a start time, resolves the caller's channel data, and rejects the call
 * when the lookup failed or has no positive custId. It then builds a CyravanBI instance for that
 * channel, checks the request's access token, forwards the request to the CyravanBI method of the
 * same name, and hands the outcome to ResultWithLog with the request, the start time and its own
 * method name. The endpoints cover business and item templates, store areas, fresh-noodle
 * processing bills, stock pre-check bills, and three ZhongTai calls for coupon pre-consumption and
 * cashier login, which skip the token check. No state is kept between calls: each request gets its
 * own channel data and its own CyravanBI instance.
 */
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Reflection;
using Selrolio.Model;
using Selrolio.DI;
using System.IO;
using Selrolio.Model.ZhongTai;

namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServiceImp2 : MerchantAssistantBase, IMerchantAssistantService2
    {




        #region 门店业务类型 

        /// <summary>
        /// 查询门店业务类型列表 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBranchTemplateList(BusinessTemplateReq req)
        {
            // Taken before the channel lookup, so the time later handed to ResultWithLog precedes
            // every other step of the request.
            var recordTime = DateTime.Now;
            // Resolves the per-request channel data (scl.Data), which later feeds the error log,
            // the CyravanBI factory, the token check and ResultWithLog.
            var scl = GetSysLogChannelByDuplex();
            // The conditions are evaluated left to right and stop at the first true one, so
            // scl.Data is checked for null before custId is read. A channel with Success true but
            // custId 0 or -1 is still rejected, while custId 1 or higher passes.
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                // The first argument is null rather than scl.Data because scl.Data may itself be
                // null on this branch; the failed lookup's Message is what gets recorded.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                // This early exit goes through Result rather than ResultWithLog, so it uses
                // neither recordTime nor the request.
                return Result(scl);
            }
            // The instance is built from the channel data, so it must come after the check above,
            // and the token check on the next line needs it.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // Validation goes through the same CyravanBI instance that will serve the request,
            // using the AccessToken carried on the request object.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                // A rejected token returns here and never reaches the BI method. The second type
                // argument is object, while the success path names the endpoint's own result type.
                return ResultWithLog<BusinessTemplateReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The second argument is false in every CyravanBI call made by this class.
            var result = cyravanBi.GetBranchTemplateList(req, false);

            // DataTable is the result type for this lookup. MethodBase.GetCurrentMethod().Name
            // yields "GetBranchTemplateList", which is how each endpoint labels its own call
            // without a hard-coded string.
            return ResultWithLog<BusinessTemplateReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店属性模版
        /// <summary>
        /// 查询菜品属性、类型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemTemplateList(BusinessTemplateReq req)
        {
            // Runs the same sequence as GetBranchTemplateList with the same BusinessTemplateReq
            // type; only the CyravanBI method differs.
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            // Rejects a missing or zero custId channel before anything touches scl.Data.custId.
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<BusinessTemplateReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Item and branch template lookups share one request type, so a change to
            // BusinessTemplateReq affects both endpoints.
            var result = cyravanBi.GetItemTemplateList(req, false);

            // Both template endpoints report a DataTable on success.
            return ResultWithLog<BusinessTemplateReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 新增区域
        /// <summary>
        /// 新增区域
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertBranchArea(BranchInfoAreaReq req)
        {
            // The start time is recorded first here too, so the logged call includes the channel
            // lookup and the token check.
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The insert is guarded by the same token check as the read-only endpoints.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<BranchInfoAreaReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The list, detail and insert area endpoints all take a BranchInfoAreaReq and differ
            // only in the CyravanBI method they call and their result type.
            var result = cyravanBi.InsertBranchArea(req, false);

            // The insert yields a BranchInfoAreaDTO, while the area list and detail endpoints
            // below yield a DataTable.
            return ResultWithLog<BranchInfoAreaReq, BranchInfoAreaDTO>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 区域信息列表
        /// <summary>
        /// 区域信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBranchAreaList(BranchInfoAreaReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // A new CyravanBI instance is obtained per request from the validated channel data.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<BranchInfoAreaReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Same request type as InsertBranchArea, so the fields it reads are set by the caller
            // on that shared model.
            var result = cyravanBi.GetBranchAreaList(req, false);

            // The error branch above and this success branch both pass the request and recordTime,
            // so both outcomes go through the same call.
            return ResultWithLog<BranchInfoAreaReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 区域详情
        /// <summary>
        /// 区域详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBranchAreaDetail(BranchInfoAreaReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // Creation must follow the custId check because the factory receives scl.Data.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<BranchInfoAreaReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Detail and list lookups are separate CyravanBI methods even though both take a
            // BranchInfoAreaReq and return a DataTable.
            var result = cyravanBi.GetBranchAreaDetail(req, false);

            return ResultWithLog<BranchInfoAreaReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 新鲜面加工查询

        /// <summary>
        /// 查询门店新鲜面加工单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetFreashPrBillWavelist(FreashPrBillWaveReq req)
        {
            // Each of the eight fresh-noodle endpoints below takes a FreashPrBillWaveReq and
            // repeats the same channel and token steps.
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // A failed token check ends the request here with the validation result instead of
            // bill data.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The bill list comes back as a DataTable, like the detail, choose and status lookups.
            var result = cyravanBi.GetFreashPrBillWavelist(req, false);

            return ResultWithLog<FreashPrBillWaveReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 新鲜面加工单详情

        /// <summary>
        /// 门店新鲜面加工单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetFreashPrBillWaveDetail(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // The BI instance is per call, so nothing from the list request carries over into this
            // detail request.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The detail lookup uses the same request type as the list, so the caller
            // distinguishes the two only by which endpoint it calls.
            var result = cyravanBi.GetFreashPrBillWaveDetail(req, false);

            return ResultWithLog<FreashPrBillWaveReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单 新增加工单

        /// <summary>
        /// 门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertFreashPrBillWave(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Creates a processing bill through CyravanBI once the channel and token checks have
            // passed.
            var result = cyravanBi.InsertFreashPrBillWave(req, false);

            // The insert reports a FreashPrBillWaveDTO rather than a DataTable.
            return ResultWithLog<FreashPrBillWaveReq, FreashPrBillWaveDTO>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单  点击新增加工单判断是否有编辑未保存  或者已保存未提交的菜品  需要提交之后

        /// <summary>
        ///  门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetfreashPrBillCheckNewRequestBill(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The token is validated before the check runs, so an invalid token returns the
            // validation failure and not the check outcome.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The check result carries a JObject, so its payload shape is not fixed by a model
            // class in this file.
            var result = cyravanBi.GetfreashPrBillCheckNewRequestBill(req, false);

            // GetFreashPrBillItemCheck below also reports a JObject.
            return ResultWithLog<FreashPrBillWaveReq,JObject>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单  点击新增加工单判断是否有编辑未保存  或者已保存未提交的菜品  需要提交之后

        /// <summary>
        /// 门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetfreashPrBillAddNewRequestBill(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // Same token step as the check endpoint above; the two are separate endpoints and
            // neither calls the other.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The call goes to GetfreashPrBillAddNewRequestBill, with the lowercase "f" as it
            // stands.
            var result = cyravanBi.GetfreashPrBillAddNewRequestBill(req, false);

            // This is the only endpoint in the class whose payload is a list,
            // List<FreashBillWaveDTO>, a type distinct from the FreashPrBillWaveDTO returned by
            // InsertFreashPrBillWave.
            return ResultWithLog<FreashPrBillWaveReq, List<FreashBillWaveDTO>>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单  选择已下单菜单

        /// <summary>
        /// 门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetFreashPrBillWaveListChoose(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // The choose lookup returns a DataTable of bills, in the same way as the list
            // endpoint.
            var result = cyravanBi.GetFreashPrBillWaveListChoose(req, false);

            return ResultWithLog<FreashPrBillWaveReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单 新增加工面库存校验

        /// <summary>
        ///  门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetFreashPrBillItemCheck(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Stock check for processing items before a bill is added, returned as a JObject like
            // the new-bill check.
            var result = cyravanBi.GetFreashPrBillItemCheck(req, false);

            return ResultWithLog<FreashPrBillWaveReq, JObject>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 门店新鲜面加工单  查询加工单的状态

        /// <summary>
        /// 门店新鲜面加工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetFreashPrBillWaveStatus(FreashPrBillWaveReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<FreashPrBillWaveReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }

            // Status lookup; the result is a DataTable like the other read endpoints in this
            // group.
            var result = cyravanBi.GetFreashPrBillWaveStatus(req, false);

            return ResultWithLog<FreashPrBillWaveReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 中台预扣券控制
        /// <summary>
        /// 中台预扣券控制
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiPreConsumeCoupon(PreConsumeCouponReqeust req)
        {
            var recordTime = DateTime.Now;
            // The channel check still applies, so a zero or negative custId stops the call here.
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // No ValidateAccessToken call follows. Once the channel check passes, the request goes
            // straight to the BI method, and no access token is read from PreConsumeCouponReqeust.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var result = cyravanBi.ZhongTaiPreConsumeCoupon(req, false);

            // Pre-consume and cancel both report a ConsumeCouponResponse.
            return ResultWithLog<PreConsumeCouponReqeust, ConsumeCouponResponse>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 中台取消预扣券控制
        /// <summary>
        /// 中台取消预扣券控制
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiCancelPreConsumeCoupon(CancelPreConsumeCouponReqeust req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // As with pre-consumption, no token validation runs before this call.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The request type is CancelPreConsumeCouponReqeust, as spelled, distinct from the
            // pre-consume request.
            var result = cyravanBi.ZhongTaiCancelPreConsumeCoupon(req, false);

            return ResultWithLog<CancelPreConsumeCouponReqeust, ConsumeCouponResponse>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 中台收银员登录
        /// <summary>
        /// 中台收银员登录
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiCashierLogin(CashierRegisterZT req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            // Cashier login also goes directly from the channel check to CyravanBI, without a
            // token step.
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            var result = cyravanBi.ZhongTaiCashierLogin(req, false);

            // The login payload type is a plain string.
            return ResultWithLog<CashierRegisterZT, string>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 获取预盘点单列表     获取预盘点表头：查询的表MA_PR_STOCK_CHECK状态为OP_PRE
        /// <summary>
        /// 获取预盘点单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPreCheckLists(PreStockCheckReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            //获取该连接通道,创建bi
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The token check runs after the BI instance is created, because it is performed
            // through that instance.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<PreStockCheckReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }
            // The pre-check list is returned as a DataTable.
            var result = cyravanBi.GetPreCheckLists(req, false);

            return ResultWithLog<PreStockCheckReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 获取预盘点单详情   查询的表MA_PR_STOCK_CHECK_DETAIL 状态为OP_ADD 开单并非盘点状态）
        /// <summary>
        /// 获取预盘点单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPreCheckDetail(PreStockCheckReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            //获取该连接通道,创建bi
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The detail endpoint shares PreStockCheckReq with the list endpoint, so both depend
            // on the same request fields.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<PreStockCheckReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }
            // The pre-check detail is returned as a DataTable.
            var result = cyravanBi.GetPreCheckDetail(req, false);

            return ResultWithLog<PreStockCheckReq, DataTable>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region 保存预盘点单详情（包含有收银开单数据推送的订单）
        /// <summary>
        /// 保存预盘点单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SavePreCheckDetail(SavePreStockCheckReq req)
        {
            var recordTime = DateTime.Now;
            var scl = GetSysLogChannelByDuplex();
            if (!scl.Success || scl.Data == null || scl.Data.custId <= 0)
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, scl.Message, "");
                return Result(scl);
            }
            //获取该连接通道,创建bi
            var cyravanBi = ObjectFactoryHelper<CyravanBI>.GetInstrance(scl.Data);
            // The save uses its own request type, SavePreStockCheckReq, which also carries the
            // AccessToken checked here.
            var validate = ValidateAccessToken(cyravanBi, scl.Data, req.AccessToken);
            if (!validate.Success)
            {
                return ResultWithLog<SavePreStockCheckReq, object>(scl.Data, req, validate, recordTime, MethodBase.GetCurrentMethod().Name);
            }
            // The save is only reached after both the channel and token checks pass.
            var result = cyravanBi.SavePreCheckDetail(req, false);

            // The save reports a MaPrInsertStocktakingResp, the only stock-check result in this
            // file that is not a DataTable.
            return ResultWithLog<SavePreStockCheckReq, MaPrInsertStocktakingResp>(scl.Data, req, result, recordTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
    }
}
