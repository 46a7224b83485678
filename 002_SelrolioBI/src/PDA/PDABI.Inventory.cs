/*
 * Serves the handheld-device (PDA) operations of PDABI, each wrapping its outcome in a ReturnModel
 * or a JSON string. Most methods are one-line relays to shared BaseBI helpers. They pass the
 * request, the method's own name read through reflection, and usually the client signature
 * req.sig, so renaming a method changes the name string the helper receives. A few methods do the
 * work themselves: they recompute the signature with EncryptHelper.ValidateSig, call _pdaDI
 * directly and map outcomes to codes, with "-10" for a signature mismatch, "-11" for a key-only
 * row and "-9" for an exception. The last three forward the request as JSON to the service at
 * AppConfigHelper._pdaUrl and hand its reply back unchanged.
 */
namespace Selrolio.BI.PDA
{
    using Selrolio.DI.PDA;
    using Selrolio.Lib.Helper;
    using Selrolio.Model.Erp.PDA;
    using Selrolio.Model.Sys;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>  
    /// PDABI    
    /// </summary>
    public partial class PDABI : BaseBI
    {
        /// <summary>
        ///  获取出库源单明细档列表
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取出库源单明细档列表</returns>
        public ReturnModel<List<IctTransferOutOriDetail>> GetIctTransferOutOriDetailList(IctTransferOutOriDetailRequest req, bool isWcfDuplex = false)
        {
            // MethodBase.GetCurrentMethod().Name evaluates to "GetIctTransferOutOriDetailList"
            // here, and that string plus req.sig is what the generic helper receives along with
            // the request. Every WithSig relay below follows the same shape and differs only in
            // its request and result types.
            return this.RunDISameMethodWithSig<IctTransferOutOriDetailRequest, List<IctTransferOutOriDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  获取出库源单主档列表
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取出库源单主档列表</returns>
        public ReturnModel<List<IctTransferOutOriMaster>> GetIctTransferOutOriMasterList(IctTransferOutOriMasterRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctTransferOutOriMasterRequest, List<IctTransferOutOriMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  获取柜姐客户端特价档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取柜姐客户端特价档</returns>
        public ReturnModel<List<PostSpecPrice>> GetPostSpecPriceList(PostSpecPriceRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<PostSpecPriceRequest, List<PostSpecPrice>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  获取操作员档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取操作员档</returns>
        public ReturnModel<List<SatOperator>> GetSatOperatorList(SatOperatorRequest req, bool isWcfDuplex = false)
        {
            // Unlike most of its neighbours, this relay calls RunDISameMethod and passes no
            // req.sig.
            return this.RunDISameMethod<SatOperatorRequest, List<SatOperator>>(req, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Second entry point for the same result type; it takes a SatOperatorRequest1 and calls
        /// the helper without a signature. The helper receives the name "GetSatOperator" rather
        /// than "GetSatOperatorList".
        /// </summary>
        public ReturnModel<List<SatOperator>> GetSatOperator(SatOperatorRequest1 req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethod<SatOperatorRequest1, List<SatOperator>>(req, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        ///  获取操作员权限资料
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取操作员权限资料</returns>
        public ReturnModel<List<SatOperGrant>> GetSatOperGrantList(SatOperGrantRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SatOperGrantRequest, List<SatOperGrant>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  获取系统推送权限
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取系统推送权限</returns>
        public ReturnModel<List<SystSystem>> GetSystSystemList(SystSystemRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SystSystemRequest, List<SystSystem>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  请求客户端档上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回请求客户端档上传</returns>
        public ReturnModel<int> ClientInfoUpload(BitClientInfo_InsertRequest req, bool isWcfDuplex = false)
        {
            // Upload relays return ReturnModel<int>, so the helper's integer result is the only
            // outcome the caller gets back.
            return this.RunDISameMethodWithSig<BitClientInfo_InsertRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  收货单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回收货单上传</returns>
        public ReturnModel<int> IctReceivingNoteUpload(IctReceivingNoteRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctReceivingNoteRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  货品库存资料下载
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回货品库存资料下载</returns>
        public ReturnModel<List<ItemStockReponse>> GetItemStockList(ItemStockRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<ItemStockRequest, List<ItemStockReponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  入库源单档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回入库源单档</returns>
        public ReturnModel<List<IctReceivingNoteMasterOri>> GetIctReceivingNoteMasterOriList(IctReceivingNoteMasterOriRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctReceivingNoteMasterOriRequest, List<IctReceivingNoteMasterOri>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 入库源单明细档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回入库源单明细档</returns>
        public ReturnModel<List<IctReceivingNoteDetailOri>> GetIctReceivingNoteDetailOriList(IctReceivingNoteDetailOriRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctReceivingNoteDetailOriRequest, List<IctReceivingNoteDetailOri>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 销退取消上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>销退取消上传</returns>
        public ReturnModel<int> IctCancelOrderUpload(IctCancelOrderRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctCancelOrderRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  标签打印登记档调拨上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回标签打印登记档调拨上传</returns>
        public ReturnModel<int> IctPrintCodeUpload(IctPrintCodeRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctPrintCodeRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  安卓盘点-获取VIP特卖特价
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回安卓盘点-获取VIP特卖特价</returns>
        public ReturnModel<List<ItemvipSpecPriceResponse>> GetItemvipSpecPriceList(ItemvipSpecPriceRequest req, bool isWcfDuplex = false)
        {
            // Built up front so that every exit path, including the catch block, fills and returns
            // the same instance through CommonDealReturnModel.
            ReturnModel<List<ItemvipSpecPriceResponse>> returnModel = new ReturnModel<List<ItemvipSpecPriceResponse>>();
            try
            {
                // The signature is recomputed from the request's contents and compared with the
                // one the client sent. The comparison runs only when req.sig is non-empty, so a
                // request with a null or empty sig goes straight on to the data call.
                var clientSig = EncryptHelper.ValidateSig(req);
                if (!String.IsNullOrEmpty(req.sig) && clientSig != req.sig)
                {
                    return CommonDealReturnModel.Fail<List<ItemvipSpecPriceResponse>>(returnModel, "-10", "签名错误", null);
                }

                // The data layer is called directly here rather than through the generic helper,
                // so the row check below can run before the result is wrapped.
                var data = _pdaDI.GetItemvipSpecPriceList(req);
                // The special check applies only when exactly one row comes back. Zero rows,
                // several rows or a null list all fall through to the success result unchanged.
                if (data != null && data.Count == 1)
                {
                    // Matches a single row that carries only item_subno, with item_name,
                    // vip_price, new_price, card_no and vip_name all null. For example, one row
                    // holding just item_subno "A1" is treated as a failure, while a row that also
                    // has a price set is returned as data.
                    if (data?.FirstOrDefault()?.item_subno != null && data?.FirstOrDefault()?.item_name == null && data?.FirstOrDefault()?.vip_price == null && data?.FirstOrDefault()?.new_price == null && data?.FirstOrDefault()?.card_no == null && data?.FirstOrDefault()?.vip_name == null)
                    {
                        // For that key-only row, the item_subno value itself becomes the failure
                        // message under code "-11", so the caller reads the code and the message
                        // rather than Data.
                        return CommonDealReturnModel.Fail<List<ItemvipSpecPriceResponse>>(returnModel, "-11", data?.FirstOrDefault()?.item_subno, null);
                    }
                }

                // Success is reported even when data is null or empty.
                return CommonDealReturnModel.Success(returnModel, data, null);
            }
            catch (Exception ex)
            {
                //记录日志
                SysLogHelper.Error(_sysLogChannel, ex);

                // Any exception from signature validation or the data call is logged through
                // _sysLogChannel first, then returned as code "-9" carrying only the exception
                // message.
                return CommonDealReturnModel.Fail<List<ItemvipSpecPriceResponse>>(returnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        ///  获取PDA相关信息
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取PDA相关信息</returns>
        public ReturnModel<List<PdaInfoResponse>> GetPdaInfoList(PdaInfoRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<PdaInfoRequest, List<PdaInfoResponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// Same relay as GetPdaInfoList but with a PdaInfoRequest2, and the helper sees the name
        /// "GetPdaInfoList2".
        /// </summary>
        public ReturnModel<List<PdaInfoResponse>> GetPdaInfoList2(PdaInfoRequest2 req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<PdaInfoRequest2, List<PdaInfoResponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 添加该条记录的商品数量 
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回结果集</returns>
        public ReturnModel<int> IctFastStocktakingUpload(IctFastStocktakingRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctFastStocktakingRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 安卓盘点全盘盘点档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回安卓盘点全盘盘点档</returns>
        public ReturnModel<int> IctStocktakingUpload(IctStocktakingRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctStocktakingRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 上传销售单
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回上传销售单上传</returns>
        public ReturnModel<int> SmtSalesTicketUpload(SmtSalesTicketRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SmtSalesTicketRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        ///  差异单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回上传销售单上传</returns>
        public ReturnModel<int> SmtSalesTicketWholesaleUpload(SmtSalesWholeSalesOrderTicketRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SmtSalesWholeSalesOrderTicketRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 出库单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回出库单上传</returns>
        public ReturnModel<int> IctTransferOutUpload(IctTransferOutRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctTransferOutRequest,int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 调拨入库单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回调拨入库单上传</returns>
        public ReturnModel<int> IctTransferInUpload(IctTransferInRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctTransferInRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 柜台调拨申请单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回柜台调拨申请单上传</returns>
        public ReturnModel<int> CotTransferRequestAddUpload(CotTransferRequestAddRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<CotTransferRequestAddRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 销售单明细源单档下载
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回 销售单明细源单档下载</returns>
        public ReturnModel<List<SmtSalesTicketOriDetailResponse>> GetSmtSalesTicketOriDetailList(SmtSalesTicketOriDetailRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SmtSalesTicketOriDetailRequest, List<SmtSalesTicketOriDetailResponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 销售单头源单档下载
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回 销售单头源单档下载</returns>
        public ReturnModel<List<SmtSalesTicketOriMasterResponse>> GetSmtSalesTicketOriMasterList(SmtSalesTicketOriMasterRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<SmtSalesTicketOriMasterRequest, List<SmtSalesTicketOriMasterResponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取sqlServer时间
        /// </summary>
        public ReturnModel<string> GetSqlServerTime(string req, bool isWcfDuplex = false)
        {
            // The value is the current local clock of the process running this code, in 24-hour
            // "yyyy-MM-dd HH:mm:ss" form; no database is queried. The req argument is ignored, no
            // signature is checked, and every other ReturnModel member keeps its constructor
            // value.
            return new ReturnModel<string>()
            {
                Data = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
        }

        /// <summary>
        /// 取消销售单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回取消销售单上传</returns>
        public ReturnModel<int> CanceltSalesTicketUpload(CanceltSalesTicketRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<CanceltSalesTicketRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 出货单主档下载
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回出货单主档下载</returns>
        public ReturnModel<List<BitFhMaster>> GetBitFhMasterList(BitFhMasterRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<BitFhMasterRequest, List<BitFhMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 出货单明细下载
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回出货单明细下载</returns>
        public ReturnModel<List<BitFhDetail>> GetBitFhDetailList(BitFhDetailRequest req, bool isWcfDuplex = false)
        {
            // This download passes no signature to the helper, unlike the matching master download
            // GetBitFhMasterList.
            return this.RunDISameMethod<BitFhDetailRequest, List<BitFhDetail>>(req, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 出货单上传
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回 出货单上传 </returns>
        public ReturnModel<int> IctDeliveryReceivingUpload(IctDeliveryReceivingRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<IctDeliveryReceivingRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取设备机器码
        /// </summary>
        public ReturnModel<DeviceImei> GetMachineCode(DeviceInfoRequest req, bool isWcfDuplex = false)
        {
            // Shared by every exit path, including the catch.
            ReturnModel<DeviceImei> returnModel = new ReturnModel<DeviceImei>();
            // Replaced by a row from the data layer before use; this default instance is never
            // returned as is.
            DeviceImei model = new DeviceImei();

            try
            {
                // Same signature rule as elsewhere in this class: the mismatch check runs only
                // when req.sig is non-empty.
                var clientSig = EncryptHelper.ValidateSig(req);
                if (!String.IsNullOrEmpty(req.sig) && clientSig != req.sig)
                {
                    return CommonDealReturnModel.Fail<DeviceImei>(returnModel, "-10", "签名错误", null);
                }

                //初次注册设备
                var resultList = _pdaDI.GetMachineCode(req);
                // An existing registration is reused only when exactly one matching row exists. A
                // null result, zero rows or several rows all take the else branch, which deletes
                // and re-inserts the device record and takes the first returned row. If that
                // returns no rows, model becomes null and the assignments below throw, and the
                // catch turns this into a "-9" result.
                if (resultList != null && resultList.Count() == 1)
                {
                    model = resultList.FirstOrDefault();
                }
                else
                {
                    //插入数据库
                    var insertResultList = _pdaDI.DeleteAndInsertMachineCode(req);
                    //返回数据
                    model = insertResultList.FirstOrDefault();
                }

                //增加设备到收集表
                var equipment = new EquipmentDTO
                {
                    AppVersion = req.appversion,
                    IMEI = req.imei,
                    PhoneModel = req.phonemodel,
                    ScreenSize = req.screensize,
                    SystemVersion = req.systemversion
                };
                // The device details from the request are posted to the PDA service's
                // RegistEquipment endpoint on every call, whether the machine code was found or
                // newly inserted.
                var registEquipmentUrl = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/RegistEquipment";
                var result = HttpHelper.PostHttp(_sysLogChannel, registEquipmentUrl, JsonHelper.ToJsonStr(equipment));

                // These fields are set after the data-layer row is chosen, so the tenant values
                // from _sysLogChannel always replace whatever the row held.
                model.ProductCode = _sysLogChannel.productCode;
                model.CustId = _sysLogChannel.custId.ToString();
                model.BranchNo = _sysLogChannel.branchNo;
                // The null-conditional operators leave ProductCodeForPDA and productIdExt null
                // when no ERP item set or customer config exists, rather than throwing.
                model.ProductCodeForPDA = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.ProductCodeForPDA;
                model.productIdExt = CustConfigHelper.GetCustConfig(_sysLogChannel)?.Item1?.ProductCodeExt;
                return CommonDealReturnModel.Success<DeviceImei>(returnModel, model, null);
            }
            catch (Exception ex)
            {
                //记录日志
                SysLogHelper.Error(_sysLogChannel, ex);

                // Exceptions from the data calls, the equipment post or the field assignments are
                // logged and returned as "-9" with the exception message.
                return CommonDealReturnModel.Fail<DeviceImei>(returnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取调拨信息
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取调拨信息</returns>
        public ReturnModel<List<CotTransferRequestMaster>> GetCotTransferMasterList(CotTransferRequestMasterRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<CotTransferRequestMasterRequest, List<CotTransferRequestMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取调拨信息
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取调拨信息</returns>
        public ReturnModel<List<CotTransferRequestDetail>> GetCotTransferDetailList(CotTransferRequestDetailRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<CotTransferRequestDetailRequest, List<CotTransferRequestDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        #region PDA专用
        /// <summary>
        /// 获取token
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取token结果</returns>
        public string GetAccessToken(ApiAccessTokenRequest req, bool isWcfDuplex = false)
        {
            // These PDA-only methods return a raw JSON string instead of a ReturnModel. A
            // signature mismatch is therefore serialized here as a failed ReturnModel<string> with
            // code "-10".
            var clientSig = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && clientSig != req.sig)
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误", null));
            }

            // The whole request, including its sig, is serialized and posted to the PDA service,
            // and the reply is relayed without being parsed.
            var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetAccessToken";
            var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            // Item1 marks success. On success, Item2 is handed back verbatim as the response body;
            // otherwise Item2 becomes the message of a serialized "-9" failure. There is no
            // try/catch here, so any exception thrown by the post reaches the caller.
            if (res.Item1)
                return res.Item2;
            else
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", res.Item2, null));
        }

        /// <summary>
        /// 解绑accesstoken
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回结果</returns>
        public string Unbind(UnbindRequest req, bool isWcfDuplex = false)
        {
            // Same validate-then-relay sequence as GetAccessToken, sent to the Unbind endpoint.
            var clientSig = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && clientSig != req.sig)
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误", null));
            }

            var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/Unbind";
            var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (res.Item1)
                return res.Item2;
            else
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", res.Item2, null));
        }

        /// <summary>
        ///  获取App用户档
        /// </summary>
        /// <param name="isWcfDuplex">双通道接口，WCF内部会自动赋值</param>
        /// <returns>返回获取App用户档</returns>
        public string GetAppUserList(AppUserRequest req, bool isWcfDuplex = false)
        {
            // Same validate-then-relay sequence as GetAccessToken; the remote reply is returned as
            // the user list JSON without being checked.
            var clientSig = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && clientSig != req.sig)
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误", null));
            }

            var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetAppUserList";
            var res = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (res.Item1)
                return res.Item2;
            else
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", res.Item2, null));
        }
        #endregion
    }
}
