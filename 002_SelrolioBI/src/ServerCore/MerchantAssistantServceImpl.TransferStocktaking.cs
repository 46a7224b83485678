/*
 * Every public method here is a service endpoint that runs the same gate before handing its
 * request to a matching method on CyravanBI. It first resolves the caller's SysLogChannel through
 * GetSysLogChannelByDuplex, and rejects the request if the lookup fails, has no data, or has a
 * custId of zero or less. It then builds a CyravanBI from that channel and checks req.AccessToken
 * against it. Only when both checks pass does it call the BI method with the request and a
 * constant false. The BI result goes back to the caller through ResultWithLog, along with the
 * entry timestamp and the endpoint's name. The methods share no helper, so a change to the gate
 * has to be made in each one.
 */
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        
        #region 其他

        #region 调拨出记录详单查询api

            /// <summary>
            /// Forwards the request unchanged to CyravanBI.GetTransferoutInfo once the channel and
            /// token checks pass.
            /// </summary>
            public System.IO.Stream GetTransferoutInfo(MaPrGetTransferoutInfoReq req)
            {
                // This is taken before any lookup, so the timestamp handed to ResultWithLog comes
                // before channel resolution, the token check and the business call.
                DateTime start = DateTime.Now;
                // The channel is resolved first because its Data both gates the request and seeds
                // the CyravanBI instance below.
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                // The order of the tests matters: Success, then null, then custId, so Data is
                // never dereferenced when it is absent. A channel whose Success is true but whose
                // custId is 0 is still rejected here.
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    // The method name is read by reflection inside this method, so each endpoint
                    // logs under its own name. The log carries result.Message, with null and an
                    // empty string in the other two slots.
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    // This uses Result rather than ResultWithLog, because ResultWithLog takes the
                    // channel as its first argument and here there may be none. The caller
                    // receives the channel lookup's own failure result.
                    return Result(result);
                }
                // Each request gets a CyravanBI built from this caller's channel, so the token
                // check and the data call work against the same customer context.
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                // The token is checked before any business call. When it fails, the BI method
                // below is never invoked for this request.
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    // Token failures still pass through ResultWithLog with the request, channel
                    // and start time, unlike the channel failures above, which skip it.
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // The BI result is returned through ResultWithLog whether it reports success or
                // failure. The trailing false is the same constant in every endpoint here.
                return ResultWithLog(result.Data, req, bi.GetTransferoutInfo(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion


        #region 调拨出记录列表查询api

            /// <summary>
            /// This is the same gate as GetTransferoutInfo; only the final call differs, forwarding
            /// the list request to CyravanBI.GetTransferoutList.
            /// </summary>
            public System.IO.Stream GetTransferoutList(MaPrGetTransferoutListReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                // The token comes from the request body, so a request with a missing or wrong
                // AccessToken stops here with the validator's result.
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetTransferoutList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion
        #region 调拨出确认原始单据查询

            /// <summary>
            /// Forwards to CyravanBI.GetTransferoutOrilist after identical channel and token
            /// checks.
            /// </summary>
            public System.IO.Stream GetTransferoutOrilist(MaPrGetTransferoutOrilistReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetTransferoutOrilist(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion
        #region 确认调拨出申请

            /// <summary>
            /// Forwards to CyravanBI.ApproveTransferout. Because the token check comes before that
            /// call, a request with an invalid token never reaches the approval logic.
            /// </summary>
            public System.IO.Stream ApproveTransferout(MaPrApproveTransferoutReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // A failure reported by ApproveTransferout is not treated differently here; it is
                // returned like any other result.
                return ResultWithLog(result.Data, req, bi.ApproveTransferout(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion

        #region 分店专送配送规格批量改价

        /// <summary>
        /// Forwards to CyravanBI.GetDeliveryspecPrice with the same channel and token gate.
        /// </summary>
        public System.IO.Stream GetDeliveryspecPrice(MaPrGetDeliveryspecPriceReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // The request object goes through unchanged. Any validation of its price fields is
                // left to the BI call or to the deserializer.
                return ResultWithLog(result.Data, req, bi.GetDeliveryspecPrice(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion
        #region 获取商品专送运费明细列表

            /// <summary>
            /// Forwards to CyravanBI.GetItemdeliveryclasspriceList with the same channel and token
            /// gate.
            /// </summary>
            public System.IO.Stream GetItemdeliveryclasspriceList(MaPrGetItemdeliveryclasspriceListReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetItemdeliveryclasspriceList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion
        #region 商品专送运费明细

            /// <summary>
            /// Forwards to CyravanBI.GetItemdeliverypriceList with the same channel and token gate.
            /// </summary>
            public System.IO.Stream GetItemdeliverypriceList(MaPrGetItemdeliverypriceListReq req)
            {
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // The name passed here is resolved inside GetItemdeliverypriceList, so the logged
                // name matches this endpoint and not a caller.
                return ResultWithLog(result.Data, req, bi.GetItemdeliverypriceList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion

        #endregion

            #region 商品盘点
            //新增
            public Stream InsertStocktaking(MaPrInsertStocktakingReq req)
            {
                // This is the entry time for InsertStocktaking. The request reaches
                // CyravanBI.InsertStocktaking only if both checks below pass.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                // For this insert, an invalid token means nothing is handed to the BI layer. The
                // caller gets the validator's failure result.
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.InsertStocktaking(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //获取盘点单详 
            public Stream GetStocktakingInfo(MaPrGetStocktakingInfoReq req)
            {
                // This is the entry time for GetStocktakingInfo, which forwards to
                // CyravanBI.GetStocktakingInfo once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetStocktakingInfo(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //查询盘点单列表
            public Stream GetStocktakingList(MaPrGetStocktakingListReq req)
            {
                // This is the entry time for GetStocktakingList, which forwards to
                // CyravanBI.GetStocktakingList once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                // The instance is built fresh per call from the resolved channel, so nothing
                // carries over between requests through this variable.
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetStocktakingList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }

            #endregion

            #region 调拨入
            //调入新增
            public Stream InsertTransferIn(MaPrInsertTransferInReq req)
            {
                // This is the entry time for InsertTransferIn, which forwards to
                // CyravanBI.InsertTransferIn once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // The insert's outcome, including any failure the BI layer reports, is returned
                // through ResultWithLog with the same timestamp and name.
                return ResultWithLog(result.Data, req, bi.InsertTransferIn(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //调入列表
            public Stream GetTransferinList(MaPrGetTransferinListReq req)
            {
                // This is the entry time for GetTransferinList, which forwards to
                // CyravanBI.GetTransferinList once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetTransferinList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //调入记录单详
            public Stream GetTransferinInfo(MaPrGetTransferinInfoReq req)
            {
                // This is the entry time for GetTransferinInfo, which forwards to
                // CyravanBI.GetTransferinInfo once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetTransferinInfo(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //调拨入确认
            public Stream ApproveTransferin(MaPrApproveTransferinReq req)
            {
                // This is the entry time for ApproveTransferin. The confirmation reaches
                // CyravanBI.ApproveTransferin only after both the channel and the token checks
                // succeed.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                // A rejected token returns here, before the approval call, so the BI layer never
                // sees the request.
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.ApproveTransferin(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            #endregion
        #region 首柜速盘

            //获取首柜速盘详情       
            public Stream GetFaststocktakingInfo(MaPrGetFaststocktakingInfoReq req)
            {
                // This is the entry time for GetFaststocktakingInfo, which forwards to
                // CyravanBI.GetFaststocktakingInfo once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetFaststocktakingInfo(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //首柜速盘列表
            public Stream GetFaststocktakingList(MaPrGetFaststocktakingListReq req)
            {
                // This is the entry time for GetFaststocktakingList, which forwards to
                // CyravanBI.GetFaststocktakingList once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                return ResultWithLog(result.Data, req, bi.GetFaststocktakingList(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
            //新增首柜速盘
            public Stream InsertFastStocktaking(MaPrInsertFastStocktakingReq req)
            {
                // This is the entry time for InsertFastStocktaking, which forwards to
                // CyravanBI.InsertFastStocktaking once the gate passes.
                DateTime start = DateTime.Now;
                ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                if (!result.Success || result.Data == null || result.Data.custId <= 0)
                {
                    SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                    return Result(result);
                }
                CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                if (!accessTokenResult.Success)
                {
                    return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                }
                // MethodBase.GetCurrentMethod().Name is called separately in each branch. Each
                // call resolves to InsertFastStocktaking, so every log line from this endpoint
                // carries the same name.
                return ResultWithLog(result.Data, req, bi.InsertFastStocktaking(req, false), start, MethodBase.GetCurrentMethod().Name);
            }
        #endregion

        
            #region 商品形态V2.3

                #region 获取供应商列表查询
                /// <summary>
                /// This endpoint follows the same channel, token and forwarding sequence as the
                /// rest, ending in CyravanBI.GetSupplierListQuery.
                /// </summary>
                public Stream GetSupplierListQuery(MaPrGetSupplierListQueryReq req)
                {
                    DateTime start = DateTime.Now;
                    ReturnModel<SysLogChannel> result = GetSysLogChannelByDuplex();
                    if (!result.Success || result.Data == null || result.Data.custId <= 0)
                    {
                        // As in every endpoint here, a channel failure is logged only through
                        // SysLogHelper.Error. No request or timing data is recorded, since
                        // ResultWithLog is not reached.
                        SysLogHelper.Error(null, MethodBase.GetCurrentMethod().Name, result.Message, "");
                        return Result(result);
                    }
                    CyravanBI bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(result.Data);
                    var accessTokenResult = ValidateAccessToken(bi, result.Data, req.AccessToken);
                    if (!accessTokenResult.Success)
                    {
                        return ResultWithLog(result.Data, req, accessTokenResult, start, MethodBase.GetCurrentMethod().Name);
                    }
                    // The supplier query result goes back unchanged through ResultWithLog, which
                    // is the last step of every successful path in this class.
                    return ResultWithLog(result.Data, req, bi.GetSupplierListQuery(req, false), start, MethodBase.GetCurrentMethod().Name);
                }
                #endregion
            #endregion
    }
}
