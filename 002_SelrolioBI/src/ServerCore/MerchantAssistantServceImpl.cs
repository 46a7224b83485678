/*
 * Exposes merchant-assistant operations as a WCF service in which every operation follows one
 * pipeline: note the start time, resolve the calling channel through GetSysLogChannelByDuplex,
 * reject the call unless that lookup succeeded with Data whose custId is positive, build a
 * CyravanBI instance for that channel, and forward req to the BI method of the same name with
 * false as the second argument. GetAccessToken, GetBranchList and GetDownStamp forward right after
 * the channel check. Every other operation first passes req.AccessToken to ValidateAccessToken and
 * stops there on failure. The shown methods keep their state in locals, which matters because the
 * service runs per session with multiple concurrency, so calls in one session may overlap on one
 * instance.
 */
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 商户助手ISV服务
    /// </summary>
    [GlobalExceptionHandlerBehaviour(typeof(GlobalExceptionHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerSession, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false, MaxItemsInObjectGraph = int.MaxValue)]
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        #region MerchantIsv
        #region TmsWwwServicesImpl 获取Token信息
        /// <summary>
        /// Forwards to CyravanBI.GetAccessToken after the channel check alone; this method never
        /// reads req.AccessToken and never calls ValidateAccessToken.
        /// </summary>
        public Stream GetAccessToken(AccessTokenReq req)
        {
            // Taken before the channel lookup, so the begin time handed to ResultWithLog covers
            // the lookup, any token check and the BI call.
            var begTime = DateTime.Now;
            // The channel lookup takes nothing from req; its Data, carrying custId, is what both
            // the BI factory and ResultWithLog receive.
            var logChannel = GetSysLogChannelByDuplex();
            // All three conditions must hold to continue: a failed lookup, a null Data, or a
            // custId of zero or below ends the call here. The null test comes before the custId
            // read, so short-circuit evaluation keeps a null Data from being dereferenced.
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                // The error is written with a null first argument and the lookup's own Message,
                // since no usable channel data exists at this point.
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                // Result is used rather than ResultWithLog because ResultWithLog takes
                // logChannel.Data, which may be null here; the failed lookup itself becomes the
                // response.
                return Result(logChannel);
            }
            // GetInstrance builds the BI object from the channel data, and the call is chained
            // onto it because no token check needs the instance again.
            var res = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data).GetAccessToken(req, false);
            // ResultWithLog gets the channel data, the request, the BI result whether it succeeded
            // or not, the begin time and the method name found by reflection, here
            // "GetAccessToken".
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取门店基本信息
        /// <summary>
        /// Returns the branch list; like GetAccessToken and GetDownStamp it skips
        /// ValidateAccessToken, so the channel check is its only gate.
        /// </summary>
        public Stream GetBranchList(MaPrGetBranchListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            // Example: a lookup with Success true and Data present but custId 0 still fails at
            // custId <= 0, and the caller receives that lookup result through Result.
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            // This path never reads req.AccessToken, so a null req is not dereferenced in this
            // method and is passed on to the BI as is.
            var res = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data).GetBranchList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取会员信息
        /// <summary>
        /// Returns member data and is the first operation gated on the access token; one CyravanBI
        /// instance serves both the token check and the query.
        /// </summary>
        public Stream GetCustomerList(MaPrGetCustomerListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            // Kept in a local so that ValidateAccessToken and GetCustomerList run on the same
            // instance built for this channel.
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            // req.AccessToken is read here, so req must be non-null from this point; the validator
            // receives the BI instance, the channel data and the caller's token.
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            // On failure the validation result, not a BI result, becomes the response. Unlike the
            // channel failure it goes through ResultWithLog, because valid channel data exists by
            // now.
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            // Reached only after both gates have passed.
            var res = bi.GetCustomerList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取会员特价信息
        /// <summary>
        /// Returns member special prices. The gates run in a fixed order: a bad channel is reported
        /// before the token is ever looked at.
        /// </summary>
        public Stream GetCustpriceList(MaPrGetCustpriceListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            // When ValidateAccessToken reports failure, GetCustpriceList below never runs and the
            // response is built from vRes.
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetCustpriceList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取防伪标签信息
        /// <summary>
        /// Returns anti-counterfeit label data with no token check, the third ungated operation
        /// next to GetAccessToken and GetBranchList.
        /// </summary>
        public Stream GetDownStamp(MaPrGetDownStampReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            // Factory and call are chained as in GetAccessToken, since no second use of the
            // instance is needed.
            var res = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data).GetDownStamp(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取商品(货号款号维度)详细信息
        /// <summary>
        /// Forwards to CyravanBI.GetItemInfoExt after the channel and token gates, with the same
        /// early-return points as the other gated operations.
        /// </summary>
        public Stream GetItemInfoExt(MaPrGetItemInfoExtReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            // The token travels inside the request object; a request type without AccessToken
            // could not use this gate unchanged.
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetItemInfoExt(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取商品列表
        /// <summary>
        /// Returns the item list through CyravanBI.GetItemList after both gates.
        /// </summary>
        public Stream GetItemList(MaPrGetItemListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetItemList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 查询导购信息
        /// <summary>
        /// Returns the shopping-guide list; GetSalesInfo below shares the same gates but its own
        /// request type and BI method.
        /// </summary>
        public Stream GetSalesList(MaPrGetSalesListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取供应商信息
        /// <summary>
        /// Returns supplier data through CyravanBI.GetSupplierList once channel and token are
        /// accepted.
        /// </summary>
        public Stream GetSupplierList(MaPrGetSupplierListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            // The false passed here, as in every operation, is handed to the BI unchanged; nothing
            // in this class varies it.
            var res = bi.GetSupplierList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 向来销退入工单管理器
        /// <summary>
        /// Write operation: CyravanBI.InsertWorkOrder is reached only when both gates pass, so a
        /// rejected channel or token never triggers the insert from this method.
        /// </summary>
        public Stream InsertWorkOrder(MaPrWorkOrderReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            // The BI result, success or failure, is returned through ResultWithLog like any query
            // result.
            var res = bi.InsertWorkOrder(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 向来销退单
        /// <summary>
        /// Inserts a ticket through CyravanBI.InsertTicket behind the same two gates.
        /// </summary>
        public Stream InsertTicket(MaPrInsertTicketReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.InsertTicket(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 向来销退单(返回状态状态)
        /// <summary>
        /// Same flow as InsertTicket but with MaPrInsertTicketReturnReq and the BI's
        /// InsertTicketReturn, so the two can change independently.
        /// </summary>
        public Stream InsertTicketReturn(MaPrInsertTicketReturnReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.InsertTicketReturn(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取导购信息
        /// <summary>
        /// Returns one shopping guide's information behind both gates, unlike the list returned by
        /// GetSalesList.
        /// </summary>
        public Stream GetSalesInfo(MaPrGetSalesInfoReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesInfo(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 门店销售单列表简要信息
        /// <summary>
        /// Returns the brief store sales order list; GetSalesOrderInfo below follows the identical
        /// gate sequence for one order's details.
        /// </summary>
        public Stream GetSalesOrderList(MaPrGetSalesOrderListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesOrderList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 门店销售单详细信息
        /// <summary>
        /// Returns store sales order details via CyravanBI.GetSalesOrderInfo.
        /// </summary>
        public Stream GetSalesOrderInfo(MaPrGetSalesOrderInfoReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesOrderInfo(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 查询零售退货单列表简要信息
        /// <summary>
        /// Returns the brief retail return list, the list counterpart of GetSalesReturnInfo.
        /// </summary>
        public Stream GetSalesReturnList(MaPrGetSalesReturnListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesReturnList(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 查询零售退单详细信息
        /// <summary>
        /// Returns retail return details through CyravanBI.GetSalesReturnInfo after both gates.
        /// </summary>
        public Stream GetSalesReturnInfo(MaPrGetSalesReturnInfoReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetSalesReturnInfo(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 修改会员信息
        /// <summary>
        /// Write operation on member data; CyravanBI.UpdateCustomerInfo runs only after the channel
        /// and token both pass.
        /// </summary>
        public Stream UpdateCustomerInfo(MaPrUpdateCustomerInfoReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            // The same BI instance that validates the token performs the update, both built from
            // this call's channel data.
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.UpdateCustomerInfo(req, false);
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region CyravanServicesImpl 获取商品货号款号维度子码列表
        /// <summary>
        /// Returns the sub-code list for an item through CyravanBI.GetItemBarcodeList behind both
        /// gates.
        /// </summary>
        public Stream GetItemBarcodeList(MaPrGetItemBarcodeListReq req)
        {
            var begTime = DateTime.Now;
            var logChannel = GetSysLogChannelByDuplex();
            if (!logChannel.Success || logChannel.Data == null || logChannel.Data.custId <= 0)//验证渠道是否有效
            {
                SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, logChannel.Message);
                return Result(logChannel);
            }
            var bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannel.Data);
            var vRes = ValidateAccessToken(bi, logChannel.Data, req.AccessToken);
            if (!vRes.Success)                                                                  //验证Token
            {
                return ResultWithLog(logChannel.Data, req, vRes, begTime, MethodBase.GetCurrentMethod().Name);
            }
            var res = bi.GetItemBarcodeList(req, false);
            // MethodBase.GetCurrentMethod().Name is evaluated inside each method, so a copied
            // method body logs under its own name, here "GetItemBarcodeList", without edits.
            return ResultWithLog(logChannel.Data, req, res, begTime, MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #endregion
    }
}
