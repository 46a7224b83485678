/*
 * Exposes the PDA WCF service. Nearly every operation takes its deserialized request and passes
 * it, with a lambda that calls the matching business-layer method, to one of two inherited
 * helpers; the helper's Stream is returned unchanged. RunBIMethodWithValidToken also receives the
 * request's access_token (AccessToken for RunErpProcedureCommonFunc), while RunBIMethod gets no
 * token. Every helper call also passes the method's own name, taken from
 * MethodBase.GetCurrentMethod. GetItemDetail, GetItemInfos and GetItemDetailSelfBuy set
 * req.PriceType before forwarding. GetCurrMiddlewareChannels and MiniProgramCloudOrder build their
 * result themselves and finish through ResultWithLog with a start time and a literal name. The
 * class has no fields, and its ServiceBehavior runs one instance per session with
 * ConcurrencyMode.Multiple.
 */
using Selrolio.BI.Other;
using Selrolio.BI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.Other;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.Config;
using Selrolio.Model.ZhongTai;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// Wcf的服务实现类
    /// 1.所有的WCF接口都是以BI为起始名称，接口都是贯通调用业务层的；
    /// </summary>
    [GlobalExceptionHandlerBehaviour(typeof(GlobalExceptionHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(UseSynchronizationContext = false, InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, MaxItemsInObjectGraph = Int32.MaxValue)]
    public class PDAServiceImpl : PDARestResolverBase, IPDAService
    {

        #region 餐饮相关接口调用实现

        #region 数据下载


        /// <summary>
        /// 获取更新RowVersion标识位，需要下载哪些基础表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetRowVersion(DownStampRequset req)
        {

            //把数据处理交由BI处理
            return this.RunBIMethod<DownStampRequset>(req, (bi) => bi.GetRowVersion(req), MethodBase.GetCurrentMethod().Name);

        }



        /// <summary>
        ///新版本--获取更新RowVersion标识位，需要下载哪些基础表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetRowVersion2(DownStampRequset2 req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<DownStampRequset2>(req, (bi) => bi.GetRowVersion2(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取微信分店信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitBranchInfoList(BitBranchInfoRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<BitBranchInfoRequest>(req, (bi) => bi.GetBitBranchInfoList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取微信门店信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitClientInfoList(BitClientInfoRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<BitClientInfoRequest>(req, (bi) => bi.GetBitClientInfoList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取微信客户价表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitCustPriceList(BitCustPriceRequest req)
        {
            // First of the downloads that forward a token. req.access_token is read here, before
            // the helper runs, so a null req throws NullReferenceException in this method.
            // bi.GetBitCustPriceList is called only if the helper invokes the lambda.
            return this.RunBIMethodWithValidToken<BitCustPriceRequest>(req, req.access_token, (bi) => bi.GetBitCustPriceList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品条码信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemBarcodeList(BitItemBarcodeRequest req)
        {
            // MethodBase.GetCurrentMethod().Name is evaluated in this method body, not inside the
            // lambda, so the helper receives "GetBitItemBarcodeList". Moving that call into the
            // lambda would report a different method.
            return this.RunBIMethodWithValidToken<BitItemBarcodeRequest>(req, req.access_token, (bi) => bi.GetBitItemBarcodeList(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取商品信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemInfoList(BitItemInfoRequest req)
        {
            // The explicit generic argument matches req's type. It could be inferred, as in the
            // later calls that leave it out.
            return this.RunBIMethodWithValidToken<BitItemInfoRequest>(req, req.access_token, (bi) => bi.GetBitItemInfoList(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取商品信息列表全量更新
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetAllItemInfoList(ItemInfoRequest req)
        {
            // Takes ItemInfoRequest rather than a Bit-prefixed request like its neighbours and
            // maps to bi.GetAllItemInfoList. The token still comes from its access_token property.
            return this.RunBIMethodWithValidToken<ItemInfoRequest>(req, req.access_token, (bi) => bi.GetAllItemInfoList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品价格列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemPriceList(BitItemPriceRequest req)
        {
            // The Stream returned by the helper is returned as is. Nothing in this class processes
            // it further.
            return this.RunBIMethodWithValidToken<BitItemPriceRequest>(req, req.access_token, (bi) => bi.GetBitItemPriceList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取数量折扣定义表信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemSmpriceList(BitItemSmpriceRequest req)
        {
            // The request type, the token and the BI method all come from the
            // BitItemSmpriceRequest path. No field of req is set or checked before it is handed
            // on.
            return this.RunBIMethodWithValidToken<BitItemSmpriceRequest>(req, req.access_token, (bi) => bi.GetBitItemSmpriceList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品库存价格信息表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemStockList(BitItemStockRequest req)
        {
            // The same req object is both the helper's first argument and the argument the lambda
            // passes to bi.GetBitItemStockList.
            return this.RunBIMethodWithValidToken<BitItemStockRequest>(req, req.access_token, (bi) => bi.GetBitItemStockList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品供应商信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemSupList(BitItemSupRequest req)
        {
            // Differs from GetItemSup further down, which takes ItemSupRequest and passes no
            // token. This one uses BitItemSupRequest and the token helper.
            return this.RunBIMethodWithValidToken<BitItemSupRequest>(req, req.access_token, (bi) => bi.GetBitItemSupList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 查询商品单位信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitItemUnitList(BitItemUnitRequest req)
        {
            // There is no try/catch in this method, so any exception that leaves the helper also
            // leaves this operation.
            return this.RunBIMethodWithValidToken<BitItemUnitRequest>(req, req.access_token, (bi) => bi.GetBitItemUnitList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取支付方式资料全量数据表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitPaymentInfoList(BitPaymentInfoRequest req)
        {
            // Payment-method download. The token comes from req.access_token, and the BI call
            // waits inside the lambda until the helper invokes it.
            return this.RunBIMethodWithValidToken<BitPaymentInfoRequest>(req, req.access_token, (bi) => bi.GetBitPaymentInfoList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取地区信息表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitRegionInfoList(BitRegionInfoRequest req)
        {
            // Region download, with the same three inputs as the other token calls: the request,
            // its access_token and the name "GetBitRegionInfoList".
            return this.RunBIMethodWithValidToken<BitRegionInfoRequest>(req, req.access_token, (bi) => bi.GetBitRegionInfoList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取低值易耗部门信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitSupcustInfoList(BitSupcustInfoRequest req)
        {
            // Takes BitSupcustInfoRequest and calls the BI method with the same stem. Nothing on
            // req is inspected first.
            return this.RunBIMethodWithValidToken<BitSupcustInfoRequest>(req, req.access_token, (bi) => bi.GetBitSupcustInfoList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取采购单明细基准数据列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotPurchaseOrderDetailList(CotPurchaseOrderDetailRequest req)
        {
            // Detail half of the purchase-order pair. The master call that follows is identical
            // apart from its request type and BI method.
            return this.RunBIMethodWithValidToken<CotPurchaseOrderDetailRequest>(req, req.access_token, (bi) => bi.GetCotPurchaseOrderDetailList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取采购单主信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotPurchaseOrderMasterList(CotPurchaseOrderMasterRequest req)
        {
            // Master half of the purchase-order pair, forwarded with req.access_token exactly like
            // the detail call above.
            return this.RunBIMethodWithValidToken<CotPurchaseOrderMasterRequest>(req, req.access_token, (bi) => bi.GetCotPurchaseOrderMasterList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取销售订单明细表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotSalesOrderOriDetailList(CotSalesOrderOriDetailRequest req)
        {
            // Sales-order detail download forwarded with req.access_token. The matching master
            // download follows.
            return this.RunBIMethodWithValidToken<CotSalesOrderOriDetailRequest>(req, req.access_token, (bi) => bi.GetCotSalesOrderOriDetailList(req), MethodBase.GetCurrentMethod().Name);
        }




        /// <summary>
        /// 获取销售订单主表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotSalesOrderOriMasterList(CotSalesOrderOriMasterRequest req)
        {
            // Sales-order master download, using the same helper, token property and name-passing
            // pattern as the detail call before it.
            return this.RunBIMethodWithValidToken<CotSalesOrderOriMasterRequest>(req, req.access_token, (bi) => bi.GetCotSalesOrderOriMasterList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取盘点初始化表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctCheckInitList(IctCheckInitRequest req)
        {
            // Stocktaking initialisation download with the token. Nothing is set on req before it
            // is forwarded.
            return this.RunBIMethodWithValidToken<IctCheckInitRequest>(req, req.access_token, (bi) => bi.GetIctCheckInitList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取出库（配货）单主表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctDeliveryMasterList(IctDeliveryMasterRequest req)
        {
            // Delivery master list with the token. GetIctDeliveryDetailList right after differs
            // only in request type and BI method.
            return this.RunBIMethodWithValidToken<IctDeliveryMasterRequest>(req, req.access_token, (bi) => bi.GetIctDeliveryMasterList(req), MethodBase.GetCurrentMethod().Name);
        }


          /// <summary>
        /// 获取出库（配货）单明细表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctDeliveryDetailList(IctDeliveryDetailRequest req)
        {
            // Delivery detail list. req.access_token is the token argument, and the method name is
            // read by reflection at call time.
            return this.RunBIMethodWithValidToken<IctDeliveryDetailRequest>(req, req.access_token, (bi) => bi.GetIctDeliveryDetailList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取调拨明细信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctTransferOutOriDetailList(IctTransferOutOriDetailRequest req)
        {
            // Transfer-out detail download with the token. The master download follows with the
            // same structure.
            return this.RunBIMethodWithValidToken<IctTransferOutOriDetailRequest>(req, req.access_token, (bi) => bi.GetIctTransferOutOriDetailList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取调拨主信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctTransferOutOriMasterList(IctTransferOutOriMasterRequest req)
        {
            // Transfer-out master download. The helper receives req, req.access_token, the lambda
            // and the name "GetIctTransferOutOriMasterList".
            return this.RunBIMethodWithValidToken<IctTransferOutOriMasterRequest>(req, req.access_token, (bi) => bi.GetIctTransferOutOriMasterList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取特价方案PDA专用接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPostSpecPriceList(PostSpecPriceRequest req)
        {

            // Special-price download, forwarded with the token like the other reads in this
            // region.
            return this.RunBIMethodWithValidToken<PostSpecPriceRequest>(req, req.access_token, (bi) => bi.GetPostSpecPriceList(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取收银员信息表(接口特殊处理)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSatOperatorList(SatOperatorRequest req)
        {
            // Unlike the neighbouring downloads, this call goes through RunBIMethod, so no
            // access_token reaches the helper.
            return this.RunBIMethod<SatOperatorRequest>(req,bi => bi.GetSatOperatorList(req),MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// Takes SatOperatorRequest1 rather than SatOperatorRequest and reaches a separate BI
        /// method, bi.GetSatOperator.
        /// </summary>
        public Stream GetSatOperator(SatOperatorRequest1 req)
        {
            // Also goes through RunBIMethod with no token. The name "GetSatOperator" passed here
            // keeps it apart from GetSatOperatorList.
            return this.RunBIMethod<SatOperatorRequest1>(req, bi => bi.GetSatOperator(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取操作员目标公司授权表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSatOperGrantList(SatOperGrantRequest req)
        {
            // Operator grant list goes through RunBIMethod, like the two operator calls above,
            // with no token argument.
            return this.RunBIMethod<SatOperGrantRequest>(req, bi => bi.GetSatOperGrantList(req),MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取业务系统操作日志表信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSystSystemList(SystSystemRequest req)
        {
            // Returns to the token helper for the system table download, using req.access_token.
            return this.RunBIMethodWithValidToken<SystSystemRequest>(req, req.access_token, (bi) => bi.GetSystSystemList(req), MethodBase.GetCurrentMethod().Name);
        }


        #endregion

        #region 数据上传
        /// <summary>
        /// 客户端上报客户端信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ClientInfoUpload(BitClientInfo_InsertRequest req)
        {
            // The client-info upload goes through RunBIMethod, so, unlike the receiving-note
            // upload below, no token is passed.
            return this.RunBIMethod<BitClientInfo_InsertRequest>(req, bi => bi.ClientInfoUpload(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 上传采购入库单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctReceivingNoteUpload(IctReceivingNoteRequest req)
        {
            // Receiving-note upload with req.access_token. The whole request object is handed to
            // bi.IctReceivingNoteUpload unchanged.
            return this.RunBIMethodWithValidToken<IctReceivingNoteRequest>(req, req.access_token, bi => bi.IctReceivingNoteUpload(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品库存列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemStockList(ItemStockRequest req)
        {
            // Stock list read placed among the uploads. It is forwarded with the token like them.
            return this.RunBIMethodWithValidToken<ItemStockRequest>(req, req.access_token, bi => bi.GetItemStockList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取采购入库单主表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctReceivingNoteMasterOriList(IctReceivingNoteMasterOriRequest req)
        {
            // Receiving-note master read, forwarded with req.access_token. Its detail counterpart
            // follows.
            return this.RunBIMethodWithValidToken<IctReceivingNoteMasterOriRequest>(req, req.access_token, bi => bi.GetIctReceivingNoteMasterOriList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取采购入库单明细表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetIctReceivingNoteDetailOriList(IctReceivingNoteDetailOriRequest req)
        {
            // Receiving-note detail read, with the same pattern as the master read above.
            return this.RunBIMethodWithValidToken<IctReceivingNoteDetailOriRequest>(req, req.access_token, bi => bi.GetIctReceivingNoteDetailOriList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 上传出库订单取消通知表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctCancelOrderUpload(IctCancelOrderRequest req)
        {
            // Cancel-order upload with the token. req goes to bi.IctCancelOrderUpload unchanged.
            return this.RunBIMethodWithValidToken<IctCancelOrderRequest>(req, req.access_token, bi => bi.IctCancelOrderUpload(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 上传商品打印码输入表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctPrintCodeUpload(IctPrintCodeRequest req)
        {
            // Print-code upload. Whatever Stream the helper produces is the operation's response.
            return this.RunBIMethodWithValidToken<IctPrintCodeRequest>(req, req.access_token, bi => bi.IctPrintCodeUpload(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 获取商品会员价格列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemvipSpecPriceList(ItemvipSpecPriceRequest req)
        {
            // Member-price read with the token. It sits among the uploads but forwards a query
            // request.
            return this.RunBIMethodWithValidToken<ItemvipSpecPriceRequest>(req, req.access_token, bi => bi.GetItemvipSpecPriceList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取PDA信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPdaInfoList(PdaInfoRequest req)
        {
            // PDA info list with the token. GetPdaInfoList2 below uses a separate request type and
            // BI method.
            return this.RunBIMethodWithValidToken<PdaInfoRequest>(req, req.access_token, bi => bi.GetPdaInfoList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取PDA模块是否使用为零库存盘点
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPdaInfoList2(PdaInfoRequest2 req)
        {
            // Second PDA info variant, taking PdaInfoRequest2 and still sending req.access_token
            // to the token helper.
            return this.RunBIMethodWithValidToken<PdaInfoRequest2>(req, req.access_token, bi => bi.GetPdaInfoList2(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 快速盘点WCF上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctFastStocktakingUpload(IctFastStocktakingRequest req)
        {
            // Fast stocktaking upload with the token. IctStocktakingUpload below takes a different
            // request type.
            return this.RunBIMethodWithValidToken<IctFastStocktakingRequest>(req, req.access_token, bi => bi.IctFastStocktakingUpload(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 盘点WCF上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctStocktakingUpload(IctStocktakingRequest req)
        {
            // Full stocktaking upload with the token, mapped to bi.IctStocktakingUpload.
            return this.RunBIMethodWithValidToken<IctStocktakingRequest>(req, req.access_token, bi => bi.IctStocktakingUpload(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 销售单零售WCF上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SmtSalesTicketUpload(SmtSalesTicketRequest req)
        {
            // Retail sales-ticket upload. The wholesale upload next takes
            // SmtSalesWholeSalesOrderTicketRequest instead.
            return this.RunBIMethodWithValidToken<SmtSalesTicketRequest>(req, req.access_token, bi => bi.SmtSalesTicketUpload(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 销售单批发WC上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SmtSalesTicketWholesaleUpload(SmtSalesWholeSalesOrderTicketRequest req)
        {
            // Wholesale upload, forwarded with req.access_token to
            // bi.SmtSalesTicketWholesaleUpload.
            return this.RunBIMethodWithValidToken<SmtSalesWholeSalesOrderTicketRequest>(req, req.access_token, bi => bi.SmtSalesTicketWholesaleUpload(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 调拨单WC上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctTransferOutUpload(IctTransferOutRequest req)
        {
            // Transfer-out upload with the token. The transfer-in upload follows with the same
            // shape.
            return this.RunBIMethodWithValidToken<IctTransferOutRequest>(req, req.access_token, bi => bi.IctTransferOutUpload(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 调拨收货WC上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctTransferInUpload(IctTransferInRequest req)
        {
            // Transfer-in upload, forwarded to bi.IctTransferInUpload with req.access_token.
            return this.RunBIMethodWithValidToken<IctTransferInRequest>(req, req.access_token, bi => bi.IctTransferInUpload(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 调拨申请单WC上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream CotTransferRequestAddUpload(CotTransferRequestAddRequest req)
        {
            // Transfer-request add upload, forwarded with req.access_token.
            return this.RunBIMethodWithValidToken<CotTransferRequestAddRequest>(req, req.access_token, bi => bi.CotTransferRequestAddUpload(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 获取零售销售单查询返回明细表专用接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSmtSalesTicketOriDetailList(SmtSalesTicketOriDetailRequest req)
        {
            // Retail ticket detail read with the token. The master read follows.
            return this.RunBIMethodWithValidToken<SmtSalesTicketOriDetailRequest>(req, req.access_token, bi => bi.GetSmtSalesTicketOriDetailList(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 获取零售销售单查询返回主单专用接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSmtSalesTicketOriMasterList(SmtSalesTicketOriMasterRequest req)
        {
            // Retail ticket master read with the token, built the same way as the detail read.
            return this.RunBIMethodWithValidToken<SmtSalesTicketOriMasterRequest>(req, req.access_token, bi => bi.GetSmtSalesTicketOriMasterList(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 零售退单WCF上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream CanceltSalesTicketUpload(CanceltSalesTicketRequest req)
        {
            // Retail return upload with the token to bi.CanceltSalesTicketUpload. The reflected
            // name keeps the spelling the method is declared with.
            return this.RunBIMethodWithValidToken<CanceltSalesTicketRequest>(req, req.access_token, bi => bi.CanceltSalesTicketUpload(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>接口说明：
        /// 获得服务器当前时间及时间戳，40秒内有效，仅用于防重放验证
        /// </summary>
        /// <returns></returns>
        public Stream GetSqlServerTime()
        {
            // The operation takes no parameters, so the type argument is string and the literal ""
            // is passed both as the helper's request argument and to bi.GetSqlServerTime. No token
            // is involved.
            return this.RunBIMethod<string>("", (bi) => bi.GetSqlServerTime(""), MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region 餐饮管理下载

#region new add 20180624              
        /// <summary>
        /// 获取餐饮管理送货单据主单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitFhMasterList(BitFhMasterRequest req)
        {
            // Delivery-note master read with the token, paired with the detail read below.
            return this.RunBIMethodWithValidToken<BitFhMasterRequest>(req, req.access_token, bi => bi.GetBitFhMasterList(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 获取餐饮管理送货单据明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitFhDetailList(BitFhDetailRequest req)
        {
            // Delivery-note detail read, with the same call shape as the master read.
            return this.RunBIMethodWithValidToken<BitFhDetailRequest>(req, req.access_token, bi => bi.GetBitFhDetailList(req), MethodBase.GetCurrentMethod().Name);
        
        }
#endregion

        /// <summary>
        /// 餐饮管理送货签收上传单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream IctDeliveryReceivingUpload(IctDeliveryReceivingRequest req)
        {
            // Delivery receipt upload, forwarded with req.access_token.
            return this.RunBIMethodWithValidToken<IctDeliveryReceivingRequest>(req, req.access_token, bi => bi.IctDeliveryReceivingUpload(req), MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        /// <summary>
        /// 获取系统唯一机器串码
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetMachineCode(DeviceInfoRequest req)
        {
            // Machine-code request through RunBIMethod with no token. GetMachineCodeSelfBuy
            // further down takes the same DeviceInfoRequest.
            return this.RunBIMethod<DeviceInfoRequest>(req, bi => bi.GetMachineCode(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取调拨申请单主表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotTransferMasterList(CotTransferRequestMasterRequest req)
        {
            // Transfer-request master list with the token, taking CotTransferRequestMasterRequest.
            return this.RunBIMethodWithValidToken<CotTransferRequestMasterRequest>(req, req.access_token, (bi) => bi.GetCotTransferMasterList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取调拨申请单明细表列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCotTransferDetailList(CotTransferRequestDetailRequest req)
        {
            // Detail counterpart of the call above, using the same helper and token property.
            return this.RunBIMethodWithValidToken<CotTransferRequestDetailRequest>(req, req.access_token, (bi) => bi.GetCotTransferDetailList(req), MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region 服务端提供的功能接口

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetAccessToken(ApiAccessTokenRequest req)
        {
            // GetAccessToken goes through RunBIMethod. No access_token is read from its
            // ApiAccessTokenRequest.
            return this.RunBIMethod<ApiAccessTokenRequest>(req, (bi) => bi.GetAccessToken(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// PDA
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream Unbind(UnbindRequest req)
        {
            // Unbind goes through RunBIMethod without a token argument.
            return this.RunBIMethod<UnbindRequest>(req, (bi) => bi.Unbind(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetAppUserList(AppUserRequest req)
        {
            // App user list through RunBIMethod, with no token.
            return this.RunBIMethod<AppUserRequest>(req, (bi) => bi.GetAppUserList(req), MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region PDA专用接口
        //----------------------------条码零售专用接口（START）
        /// <summary>
        /// 获取挂上指定售货机编号的销货单列表(New)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSsPrPickSale(SsPrPickSaleRequest req)
        {
           
            // Pick-sale list through RunBIMethod. GetSsPrPickSale2 takes the same request type but
            // calls a different BI method.
            return this.RunBIMethod<SsPrPickSaleRequest>(req ,bi => bi.GetSsPrPickSale(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品详情 只返回零售价
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemDetail(SsPrGetItemDetailRequest req)
        {
            // Overwrites any PriceType the client sent with 1 before the helper is called, so the
            // request handed on carries 1. GetItemInfos and GetItemDetailSelfBuy set 0 on the same
            // SsPrGetItemDetailRequest type.
            req.PriceType = 1;
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetItemDetailRequest>(req, (bi) => bi.GetItemDetail(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipDetail(SsPrGetVipDetailRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetVipDetailRequest>(req, (bi) => bi.GetVipDetail(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 根据微信授权openid获取中台的会员信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiGetVipDetailByOpenId(SsPrGetVipDetailRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetVipDetailRequest>(req, (bi) => bi.ZhongTaiGetVipDetailByOpenId(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 根据微信授权openid获取中台的会员信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiGetCardExVo(SsPrGetVipDetailRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetVipDetailRequest>(req, (bi) => bi.ZhongTaiGetCardExVo(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取收银员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCashier(SsPrGetCashierRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetCashierRequest>(req, (bi) => bi.GetCashier(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 收银签到
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RegeditCash(SsPrRegeditCashRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod(req, (bi) => bi.RegeditCash(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取支付方式对账账户信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPayAccount(PayAccountRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod(req, (bi) => bi.GetPayAccount(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取指定售货机编号的收银员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCashierList(SsPrGetCashierListRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod(req, (bi) => bi.GetCashierList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品详情 返回零售价与会员价
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemInfos(SsPrGetItemDetailRequest req)
        {
            // Replaces the client's PriceType with 0, where GetItemDetail sets 1. The assignment
            // changes req itself, so both the helper's first argument and the lambda's argument
            // carry 0.
            req.PriceType = 0;
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetItemDetailRequest>(req, (bi) => bi.GetItemInfos(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 根据输入的商品信息集合获取完整商品信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemList(List<SsPrGetItemDetailRequest> req)
        {
            // The request is the whole List<SsPrGetItemDetailRequest>. No PriceType is set on its
            // elements, so each keeps the value the client sent. No member of req is read here, so
            // a null list reaches the helper as null.
            return this.RunBIMethod<List<SsPrGetItemDetailRequest>>(req, (bi) => bi.GetItemList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// PDA零售程序销售保存
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertRetail(PosTSalessRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<PosTSalessRequest>(req, (bi) => bi.InsertRetail(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// PDA程序销售保存2018-08-31
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertRetailBuySelf(PosTSalessRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethodWithValidToken<PosTSalessRequest>(req, req.access_token, (bi) => bi.InsertRetailSelfBuy2(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 获取商品详情(预下载)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemDetailPre(SsPrGetItemDetailPreRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetItemDetailPreRequest>(req, (bi) => bi.GetItemDetailPre(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取当前可用的收银签到账户信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SsPrGetCashlist(SsPrGetCashlistRequest req)
        {
            // Cash-register list through RunBIMethod, with no token.
            return this.RunBIMethod<SsPrGetCashlistRequest>(req, (bi) => bi.SsPrGetCashlist(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 在后台刷新复核状态的方法
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SsPrRefreshRecheckStatus(SsPrRefreshRecheckStatusRequest req)
        {
            // Recheck status refresh, forwarded through RunBIMethod with req unchanged.
            return this.RunBIMethod<SsPrRefreshRecheckStatusRequest>(req, (bi) => bi.SsPrRefreshRecheckStatus(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 通过ItemNo集合获取商品条码列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemListByItemNo(BitItemInfoRequest3 req)
        {
            // Item lookup by item numbers uses BitItemInfoRequest3 and RunBIMethod, unlike the
            // BitItemInfoRequest download, which forwards a token.
            return this.RunBIMethod<BitItemInfoRequest3>(req, (bi) => bi.GetItemListByItemNo(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 根据物流编码与特征码获得商品详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemCount(BitItemInfoRequest4 req)
        {
            // BitItemInfoRequest4 variant, also sent without a token.
            return this.RunBIMethod<BitItemInfoRequest4>(req, (bi) => bi.GetItemCount(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 调拨入库价PDA专用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetWarehouseItemPriceCount(WarehouseItemPriceCountRequest req)
        {
            // Count variant of the warehouse item price query. The list query
            // GetWarehouseItemPrice follows with WarehouseItemPriceRequest.
            return this.RunBIMethod<WarehouseItemPriceCountRequest>(req, (bi) => bi.GetWarehouseItemPriceCount(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 调拨入库价PDA专用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetWarehouseItemPrice(WarehouseItemPriceRequest req)
        {
            // List variant. Both warehouse price calls use RunBIMethod with no token.
            return this.RunBIMethod<WarehouseItemPriceRequest>(req, (bi) => bi.GetWarehouseItemPrice(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品供应商信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemSup(ItemSupRequest req)
        {
            // Supplier lookup through RunBIMethod. GetItemSupCount below is its count counterpart,
            // taking ItemSupCountRequest.
            return this.RunBIMethod<ItemSupRequest>(req, (bi) => bi.GetItemSup(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取商品供应商信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemSupCount(ItemSupCountRequest req)
        {
            // Supplier count through RunBIMethod, with no token.
            return this.RunBIMethod<ItemSupCountRequest>(req, (bi) => bi.GetItemSupCount(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// PDA程序专用（自选购物）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipDetailSelfBuy(SsPrGetVipDetailRequest req)
        {

            //把数据处理交由BI处理
            return this.RunBIMethod<SsPrGetVipDetailRequest>(req, (bi) => bi.GetVipDetailSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }








        /// <summary>
        /// INVOKE-02-WEIXIN-自选购物结算-获取商品详情 返回零售价与会员价(Switch升级后)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetItemDetailSelfBuy(SsPrGetItemDetailRequest req)
        {
            // Sets PriceType to 0, like GetItemInfos, before the token helper is entered. The
            // value is already on req whatever the helper then does with it.
            req.PriceType = 0;
            // The type argument is inferred from req here. The token helper receives
            // req.access_token.
            return this.RunBIMethodWithValidToken(req, req.access_token, bi => bi.GetItemDetailSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }





        /// <summary>
        /// PDA程序专用（自选购物）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertRetailSelfBuy(PosTSalessRequest req)
        {

            //把数据处理交由BI处理
            return this.RunBIMethod<PosTSalessRequest>(req, (bi) => bi.InsertRetailSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 收银签到(自选购物专用)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RegeditCashSelfBuy(SsPrRegeditCashRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod(req, (bi) => bi.RegeditCashSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }



        //----------------------------条码零售专用接口（END）

       /// <summary>
        /// 获取当前可用的中间件所有配置渠道与信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCurrMiddlewareChannels(PDAServiceRequest req)
        {
            // Start time taken before the configuration lookup and later handed to ResultWithLog.
            // This method builds its result itself instead of calling either helper.
            DateTime st = DateTime.Now;
            // Empty result envelope typed for the channel list. CommonDealReturnModel.Success
            // fills it below.
            ReturnModel<List<SysChannelResp>> ret = new ReturnModel<List<SysChannelResp>>();
            // Reads every channel configuration. Neither req nor its access_token is used, so
            // every caller receives the full set.
            var channelsInfo = CustConfigHelper.GetCustConfigAll(); //调用缓存全量渠道客户配置
            // Marks ret as successful with channelsInfo as its data. There is no failure branch,
            // so an exception from the lookup leaves the method before ResultWithLog is reached.
            CommonDealReturnModel.Success(ret, channelsInfo);
           // Passes null as the first argument, where MiniProgramCloudOrder passes its resolved
           // SysLogChannel. The name is a literal, so renaming the method does not change what
           // ResultWithLog receives.
           return this.ResultWithLog<PDAServiceRequest>(null, req, ret, st, "GetCurrMiddlewareChannels");
        }

        /// <summary>
        /// 获取系统唯一机器串码（PDA自选购物版）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetMachineCodeSelfBuy(DeviceInfoRequest req)
        {
            // Self-buy counterpart of GetMachineCode: the same DeviceInfoRequest and a different
            // BI method, still with no token.
            return this.RunBIMethod<DeviceInfoRequest>(req, bi => bi.GetMachineCodeSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取微信分店信息列表（PDA自选购物版）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBitBranchInfoListSelfBuy(BitBranchInfoRequest req)
        {
            // Self-buy counterpart of GetBitBranchInfoList. Both take BitBranchInfoRequest and go
            // through RunBIMethod.
            return this.RunBIMethod<BitBranchInfoRequest>(req, bi => bi.GetBitBranchInfoListSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取支付方式对账账户信息(自选购物专用)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPayAccountSelfBuy(PayAccountRequest req)
        {
            //把数据处理交由BI处理
            return this.RunBIMethod(req, (bi) => bi.GetPayAccountSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 根据包装打印码获取包装商品信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBagsiteminfo(KMCommunityTBagsiteminfoRequest req)
        {
            // Package lookup by print code through RunBIMethod, with no token.
            return this.RunBIMethod<KMCommunityTBagsiteminfoRequest>(req, (bi) => bi.GetBagsiteminfo(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 根据ID获取Sysconfig
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSysConfigById(KMCommunityTSysConfigRequest req)
        {
            // Config lookup through RunBIMethod. Whatever req carries is passed on without being
            // inspected here.
            return this.RunBIMethod<KMCommunityTSysConfigRequest>(req, (bi) => bi.GetSysConfigById(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取新版本会员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetNewVip(SsPrNewVipRequest req)
        {
            // New-version member lookup through RunBIMethod, taking SsPrNewVipRequest.
            return this.RunBIMethod<SsPrNewVipRequest>(req, (bi) => bi.GetNewVip(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipTypeList(SsPrGetVipTypeListRequest req)
        {
            // Member type list through RunBIMethod, with no token.
            return this.RunBIMethod<SsPrGetVipTypeListRequest>(req, (bi) => bi.GetVipTypeList(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取app最新版本
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetAppVersionStatus(AppVersionStatusRequest req)
        {
            // App version query through RunBIMethod, with req passed unchanged.
            return this.RunBIMethod<AppVersionStatusRequest>(req, bi => bi.GetAppVersionStatus(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 用户登出
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream UserOffline(UserLoginStatusRequest req)
        {
            // Logout through RunBIMethod. UserLoginStatusRequest is handed on whole.
            return this.RunBIMethod<UserLoginStatusRequest>(req, bi => bi.UserOffline(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取当前在线的PDA应用用户列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetOnlineUserList(UserOnlineStatusRequest1 req)
        {
            // Online user list through RunBIMethod, taking UserOnlineStatusRequest1.
            return this.RunBIMethod<UserOnlineStatusRequest1>(req, bi => bi.GetOnlineUserList(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 强制已经登录的用户退出
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ForceUserOffline(ApiAccessTokenRequest req)
        {
            // Forced logout reuses ApiAccessTokenRequest, the same type GetAccessToken takes, and
            // goes through RunBIMethod without a separate token argument.
            return this.RunBIMethod<ApiAccessTokenRequest>(req, bi => bi.ForceUserOffline(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取云餐厅小程序订单信息跟支付信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetOrderInfoAndPayInfo(MiniProgramRequest req)
        {
            // Order and payment info through RunBIMethod. The generic type is inferred from
            // MiniProgramRequest.
            return this.RunBIMethod(req, bi => bi.GetOrderInfoAndPayInfo(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取pda中间件IP和端口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPDAServiceIPAndPort(PDAServiceRequest req)
       {
            // IP and port query with req.access_token. GetPDAServiceIPAndPort2 takes the same
            // PDAServiceRequest and differs only in the BI method it calls.
            return this.RunBIMethodWithValidToken<PDAServiceRequest>(req, req.access_token, (bi) => bi.GetPDAServiceIPAndPort(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取pda中间件IP和端口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPDAServiceIPAndPort2(PDAServiceRequest req)
        {
            // Second IP and port variant, forwarded the same way with the token.
            return this.RunBIMethodWithValidToken<PDAServiceRequest>(req, req.access_token, (bi) => bi.GetPDAServiceIPAndPort2(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取微自选基础必要的信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSelfBuyBasicNecessaryInfo(SelfBuyBasicNecessaryInfoRequest req)
        {
            // Self-buy basic info through RunBIMethod, with an inferred type argument.
            return this.RunBIMethod(req, bi => bi.GetSelfBuyBasicNecessaryInfo(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// reader调拨申请
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetTransferRequestMasterList(TransferRequestMasterRequest req)
        {
            // Transfer-request master read with the token from TransferRequestMasterRequest.
            return this.RunBIMethodWithValidToken<TransferRequestMasterRequest>(req, req.access_token, (bi) => bi.GetTransferRequestMasterList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// reader调拨申请
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetTransferRequestDetailList(TransferRequestDetailRequest req)
        {
            // Detail read, using the same token path as the master read above.
            return this.RunBIMethodWithValidToken<TransferRequestDetailRequest>(req, req.access_token, (bi) => bi.GetTransferRequestDetailList(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// reader调拨申请上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream TransferRequestUpload(TransferRequestRequest req)
        {
            // Transfer-request upload with the token. TransferRequestRequest is passed unchanged.
            return this.RunBIMethodWithValidToken<TransferRequestRequest>(req, req.access_token, bi => bi.TransferRequestUpload(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取缺品记录主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBegGoodsFormMasterList(BegGoodsFormRequest req)
        {
            // Shortage record master read through RunBIMethod. The detail read below takes the
            // same BegGoodsFormRequest type.
            return this.RunBIMethod<BegGoodsFormRequest>(req, bi => bi.GetBegGoodsFormMasterList(req), MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 获取缺品记录明细表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetBegGoodsFormDetailList(BegGoodsFormRequest req)
        {
            // Detail read with the same request type as the master read. Only the BI method and
            // the name passed tell them apart.
            return this.RunBIMethod<BegGoodsFormRequest>(req, bi => bi.GetBegGoodsFormDetailList(req), MethodBase.GetCurrentMethod().Name);

        }


        /// <summary>
        /// 获取凭证模板设置
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintSettingSelfBuy(PrintTmpSettingRequest req)
        {
            // The three print-setting endpoints share PrintTmpSettingRequest and RunBIMethod. They
            // differ only in the BI method called.
            return this.RunBIMethod(req, bi => bi.GetPrintSettingSelfBuy(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取凭证模板设置
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintSettingScanQRBuy(PrintTmpSettingRequest req)
        {
            // Scan-QR variant of the print settings, with the same request type and helper.
            return this.RunBIMethod(req, bi => bi.GetPrintSettingScanQRBuy(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取凭证模板设置
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPrintSettingLingShouKaiDan(PrintTmpSettingRequest req)
        {
            // Third print-settings variant, again through RunBIMethod with no token.
            return this.RunBIMethod(req, bi => bi.GetPrintSettingLingShouKaiDan(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取指定售货机编号下的所有销售订单商品详细信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSsPrPickSale2(SsPrPickSaleRequest req)
        {
            // Takes the same SsPrPickSaleRequest as GetSsPrPickSale but calls bi.GetSsPrPickSale2.
            return this.RunBIMethod<SsPrPickSaleRequest>(req, bi => bi.GetSsPrPickSale2(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        ///获取会员账户信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetVipPayDetail(VipPayRequest req)
        {
            // Member account read through RunBIMethod with no token, whereas VipPayRecordSync
            // below forwards req.access_token.
            return this.RunBIMethod<VipPayRequest>(req, bi => bi.GetVipPayDetail(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 会员账户操作记录信息同步
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream VipPayRecordSync(VipPayInfoRequest req)
        {
            // Member account record sync, forwarded with req.access_token to the token helper.
            return this.RunBIMethodWithValidToken<VipPayInfoRequest>(req, req.access_token, bi => bi.VipPayRecordSync(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// PDA上传专柜会员用的专柜密码
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSectorAndPwd(SectorAndPwdRequest req)
        {
            // Counter and password request, forwarded with req.access_token.
            return this.RunBIMethodWithValidToken<SectorAndPwdRequest>(req, req.access_token, bi => bi.GetSectorAndPwd(req), MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// 获取退货记录
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetRefundGoodsLst(RefundGoodsRequest req)
        {
            // Refund record read through RunBIMethod with RefundGoodsRequest and no token.
            return this.RunBIMethod<RefundGoodsRequest>(req, bi => bi.GetRefundGoodsLst(req), MethodBase.GetCurrentMethod().Name); 
        }


        /// <summary>
        /// 更新会员OPENID
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream SsPrUpdateVipOpenid(SsPrUpdateVipOpenidRequest req)
        {
            // OpenID update, forwarded with req.access_token.
            return this.RunBIMethodWithValidToken<SsPrUpdateVipOpenidRequest>(req, req.access_token, bi => bi.SsPrUpdateVipOpenid(req), MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// 获取单品商品促销列表 - PDA专用PADZXC001
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetSingleItemPromotion(ItemPriceReq req)
        {
            // Single-item promotion list with the token. GetPromotion below takes the same
            // ItemPriceReq type.
            return this.RunBIMethodWithValidToken<ItemPriceReq>(req, req.access_token, bi => bi.GetSingleItemPromotion(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取后台促销规则列表 - PDA专用PADZXC002
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetPromotion(ItemPriceReq req)
        {
            // Promotion rules with the token. It takes the same request type as
            // GetSingleItemPromotion but calls a different BI method.
            return this.RunBIMethodWithValidToken<ItemPriceReq>(req, req.access_token, bi => bi.GetPromotion(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 下单也包括日志记录 - 云小餐接口CYXC003
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InserOrderAndCost(MaPrVipCostAndPayReq req)
        {
            // Order and cost call through RunBIMethod with MaPrVipCostAndPayReq. No token is
            // forwarded.
            return this.RunBIMethod<MaPrVipCostAndPayReq>(req, bi => bi.InserOrderAndCost(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品促销列表 - PDA专用PADZXC002
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetNewPromotion(ItemPriceReq2 req)
        {
            // Takes ItemPriceReq2 and goes through RunBIMethod, unlike the two ItemPriceReq
            // promotion calls, which forward a token.
            return this.RunBIMethod<ItemPriceReq2>(req, bi => bi.GetNewPromotion(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 新增采用三层架构解决微自选分库数据问题 - 自选购物第一次调用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertRetailSelfBuy1(PosTSalessFirstRequest req)
        {
            // First self-buy step, taking PosTSalessFirstRequest, through RunBIMethod.
            return this.RunBIMethod<PosTSalessFirstRequest>(req, bi => bi.InsertRetailSelfBuy1(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 新增采用三层架构解决微自选分库数据问题 - 自选购物第二次调用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream InsertRetailSelfBuy2(PosTSalessRequest req)
        { 
            // Calls bi.InsertRetailSelfBuy2, the same BI method that InsertRetailBuySelf reaches
            // through the token helper. Here no token is passed, and the name given is
            // "InsertRetailSelfBuy2".
            return this.RunBIMethod<PosTSalessRequest>(req, bi => bi.InsertRetailSelfBuy2(req), MethodBase.GetCurrentMethod().Name);
        }




        #endregion


        #region 礼品卡系统接口

        /// <summary>
        /// 根据PDA获取余额信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream GetCardBalanch(GetCardbalanchReq req)
        {
            // Gift card balance through RunBIMethod, with an inferred type argument.
            return this.RunBIMethod(req, bi => bi.GetCardBalanch(req), MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region 中台抵用券接口

        /// <summary>
        /// 中台抵用券预消费
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiPreConsumeCoupon(PreConsumeCouponReqeust req)
        {
            // Coupon pre-consume through RunBIMethod. req goes to the BI method unchanged.
            return this.RunBIMethod(req, bi => bi.ZhongTaiPreConsumeCoupon(req), MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 取消中台抵用券预消费
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream ZhongTaiCancelPreConsumeCoupon(CancelPreConsumeCouponReqeust req)
        {
            // Cancellation counterpart of the pre-consume call, using the same helper and no
            // token.
            return this.RunBIMethod(req, bi => bi.ZhongTaiCancelPreConsumeCoupon(req), MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region 微云小餐接口
        /// <summary>
        /// 微云小餐下单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream MiniProgramCloudOrder(MPCloudOrderModel req)
        {
            // Start time for ResultWithLog, taken before channel resolution so both return paths
            // pass the same value.
            DateTime st = DateTime.Now;
            // Resolves a channel through the inherited GetSysLogChannelByDuplex. The request body
            // plays no part in this lookup.
            ReturnModel<SysLogChannel> returnModel = GetSysLogChannelByDuplex();
            // Rejects three cases: a failed lookup, a missing channel, and a custId of 0 or below.
            // The null test has to come before custId because || stops at the first true test;
            // with Success true and Data null, the method returns early and never reads
            // Data.custId.
            if (!returnModel.Success || returnModel.Data == null || returnModel.Data.custId <= 0)
            {
                // The early return passes the lookup's Message as the result and null as the
                // channel, so no OtherBI is created.
                return this.ResultWithLog(null, req, returnModel.Message, st, "MiniProgramCloudOrder");
            }

            // Creates an OtherBI bound to the resolved channel through ObjectFactoryHelper and
            // calls its Wcf_MiniProgramCloudOrder directly, bypassing RunBIMethod. The outcome
            // comes back as a string.
            string result = ObjectFactoryHelper<OtherBI>.GetInstrance(returnModel.Data).Wcf_MiniProgramCloudOrder(req);
            // The success path passes the channel and the string result to ResultWithLog, with the
            // same literal name as the failure path.
            return this.ResultWithLog(returnModel.Data, req, result, st, "MiniProgramCloudOrder");
        }
        #endregion



        #region 通用请求方法
        /// <summary>
        /// 调用划站点市场部提供存储过程
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Stream RunErpProcedureCommonFunc(RunErpProcedureCommonFuncReq req)
        {
            // This request exposes its token as AccessToken, not access_token like the other
            // request types, and that property is what goes to RunBIMethodWithValidToken.
            return this.RunBIMethodWithValidToken<RunErpProcedureCommonFuncReq>(req, req.AccessToken, bi => bi.RunErpProcedureCommonFunc(req), MethodBase.GetCurrentMethod().Name);

        }






        #endregion
    }
}
