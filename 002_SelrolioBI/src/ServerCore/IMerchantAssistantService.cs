/*
 * Declares the WCF contract for the merchant assistant's HTTP API. Each operation is a POST
 * endpoint whose UriTemplate is its path relative to the service base address. Each takes one
 * request object bound from the body and returns a raw Stream that the implementing class writes.
 * The operations come in families per business document: list, detail (info), original-document
 * list (orilist), insert and approve. These cover items, wholesale sales and orders, purchasing,
 * receiving, delivery, transfers, stocktaking, price adjustment, member payment and sessions. The
 * contract holds no state of its own.
 */
using Selrolio.Lib;
using Selrolio.Model.Erp.Cyravan;
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 商家助手通用服务接口
    /// </summary>
    [ServiceContract]
    public interface IMerchantAssistantService
    {

        /// <summary>
        /// Issues an access token. CheckGrantState accepts the same AccessTokenReq, so changing
        /// that type changes the accepted body of both endpoints at once.
        /// </summary>
        [OperationContract]
        [Description("获取token")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAccessToken")]
        Stream GetAccessToken(AccessTokenReq req);

        /// <summary>
        /// Returns the item list. BodyStyle is left at its default, Bare, so the whole POST body
        /// binds directly to req. A body wrapped in an outer member named after the parameter would
        /// not match the request type's shape.
        /// </summary>
        [OperationContract]
        [Description("获取商品列表：  ma_pr_get_item_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemList")]
        Stream GetItemList(MaPrGetItemListReq req);


        /// <summary>
        /// Lists wholesale sales documents. Because the return type is Stream, WCF's web formatter
        /// does not serialize a result object here. The implementation chooses the bytes and
        /// content type it writes.
        /// </summary>
        [OperationContract]
        [Description("获取单据列表  ma_pr_get_sales_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesList")]
        Stream GetSalesList(MaPrGetSalesListReq req);

        /// <summary>
        /// Uploads a processing work order. Like every operation in this contract it is dispatched
        /// only for POST at its template path, so a GET to InsertWorkOrder is not routed to it.
        /// </summary>
        [OperationContract]
        [Description("上传加工单  ma_pr_insert_WorkOrder")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertWorkOrder")]
        Stream InsertWorkOrder(MaPrWorkOrderReq req);



        /// <summary>
        /// Uploads a wholesale ticket. Its return counterpart, InsertTicketReturn, takes a separate
        /// request type rather than reusing MaPrInsertTicketReq.
        /// </summary>
        [OperationContract]
        [Description("上传批发单  ma_pr_insert_ticket")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertTicket")]
        Stream InsertTicket(MaPrInsertTicketReq req);

        /// <summary>
        /// Lists store (branch) records. GetBranchListQuery is a second branch-list endpoint with
        /// its own request type, MaPrGetBranchListQueryWXReq.
        /// </summary>
        [OperationContract]
        [Description("获取门店资料列表  ma_pr_get_branch_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchList")]
        Stream GetBranchList(MaPrGetBranchListReq req);

        /// <summary>
        /// Lists customer records. GetCustomerListQuery is the alternate customer-list endpoint,
        /// and UpdateCustomerInfo is the one that writes customer data back.
        /// </summary>
        [OperationContract]
        [Description("获取客户资料列表  ma_pr_get_customer_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCustomerList")]
        Stream GetCustomerList(MaPrGetCustomerListReq req);


        /// <summary>
        /// Lists item prices per customer, as named by the tag in its Description.
        /// </summary>
        [OperationContract]
        [Description("获取客户商品价格列表  ma_pr_get_custprice_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCustpriceList")]
        Stream GetCustpriceList(MaPrGetCustpriceListReq req);


        /// <summary>
        /// Returns extended information for items, a richer lookup than the plain item list.
        /// </summary>
        [OperationContract]
        [Description("获取商品信息  ma_pr_get_item_info_ext")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemInfoExt")]
        Stream GetItemInfoExt(MaPrGetItemInfoExtReq req);

        /// <summary>
        /// Lists suppliers. GetSupplierListQuery is the variant whose description says it selects
        /// suppliers by operator.
        /// </summary>
        [OperationContract]
        [Description("获取供应商列表 ma_pr_get_supplier_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSupplierList")]
        Stream GetSupplierList(MaPrGetSupplierListReq req);



        /// <summary>
        /// Uploads a wholesale return ticket. Its Description text holds only the tag
        /// ma_pr_insert_ticket_return and no label.
        /// </summary>
        [OperationContract]
        [Description("  ma_pr_insert_ticket_return")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertTicketReturn")]
        Stream InsertTicketReturn(MaPrInsertTicketReturnReq req);

        /// <summary>
        /// Returns a download timestamp. Its request type is MaPrGetDownStampReq.
        /// </summary>
        [OperationContract]
        [Description("获取时间戳 ma_pr_get_down_stamp")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDownStamp")]
        Stream GetDownStamp(MaPrGetDownStampReq req);


        /// <summary>
        /// Returns one wholesale sales document's information. It is the detail partner of the
        /// GetSalesList listing.
        /// </summary>
        [OperationContract]
        [Description("获取订单信息 ma_pr_get_sales_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesInfo")]
        Stream GetSalesInfo(MaPrGetSalesInfoReq req);


        /// <summary>
        /// Lists wholesale sales orders, the order-side counterpart of GetSalesList.
        /// </summary>
        [OperationContract]
        [Description("获取订单列表 ma_pr_get_sales_order_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesOrderList")]
        Stream GetSalesOrderList(MaPrGetSalesOrderListReq req);


        /// <summary>
        /// Returns one sales order's information. ApproveSalesOrder and DiscardSalesOrder are the
        /// endpoints that change such an order's state.
        /// </summary>
        [OperationContract]
        [Description("获取订单信息 ma_pr_get_sales_order_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesOrderInfo")]
        Stream GetSalesOrderInfo(MaPrGetSalesOrderInfoReq req);



        /// <summary>
        /// Lists wholesale return documents. GetSalesReturnInfo gives one document's lines and
        /// ApproveSalesReturn approves one.
        /// </summary>
        [OperationContract]
        [Description("获取批发退货单列表 ma_pr_get_sales_return_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesReturnList")]
        Stream GetSalesReturnList(MaPrGetSalesReturnListReq req);


        /// <summary>
        /// Returns the lines of one wholesale return, looked up by document number according to its
        /// description.
        /// </summary>
        [OperationContract]
        [Description("根据单号获取批发退货单明细 ma_pr_get_sales_return_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesReturnInfo")]
        Stream GetSalesReturnInfo(MaPrGetSalesReturnInfoReq req);



        /// <summary>
        /// Uploads changes to customer information. It is the only customer endpoint here that
        /// writes.
        /// </summary>
        [OperationContract]
        [Description("上传修改客户信息 ma_pr_update_customer_info")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateCustomerInfo")]
        Stream UpdateCustomerInfo(MaPrUpdateCustomerInfoReq req);



        /// <summary>
        /// Lists the extra barcodes an item can carry (one item, many codes).
        /// </summary>
        [OperationContract]
        [Description("获取一品多码 ma_pr_get_itembarcode_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemBarcodeList")]
        Stream GetItemBarcodeList(MaPrGetItemBarcodeListReq req);


        /// <summary>
        /// Lists wholesale grade prices per item.
        /// </summary>
        [OperationContract]
        [Description("批发等级价格列表 ma_pr_get_itemsmprice_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSmPriceList")]
        Stream GetItemSmPriceList(MaPrGetItemSmPriceListReq req);


        /// <summary>
        /// Lists item-to-supplier rows for items that have more than one supplier.
        /// </summary>
        [OperationContract]
        [Description("获取一品多商表 ma_pr_get_itemsup_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSupList")]
        Stream GetItemSupList(MaPrGetItemSupListReq req);


        /// <summary>
        /// Returns document detail rows through the tag ma_pr_get_sales_detail.
        /// </summary>
        [OperationContract]
        [Description("获取明細 ma_pr_get_sales_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesDetail")]
        Stream GetSalesDetail(MaPrGetSalesDetailReq req);


        /// <summary>
        /// Lists item prices at store (warehouse) level.
        /// </summary>
        [OperationContract]
        [Description("获取门店价格列表  ma_pr_get_warehouse_itemprice_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetWarehouseItemPriceList")]
        Stream GetWarehouseItemPriceList(MaPrGetWarehouseItemPriceListReq req);


        /// <summary>
        /// Lists the packaging units an item can have. GetItemUnitListRe, in the
        /// rewritten-interface region, accepts this same MaPrGetItemUnitListReq at a different
        /// path.
        /// </summary>
        [OperationContract]
        [Description("获取一品多包装列表  ma_pr_get_itemunit_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemUnitList")]
        Stream GetItemUnitList(MaPrGetItemUnitListReq req);


        /// <summary>
        /// Lists operators. GetOperGrant returns their permission grants.
        /// </summary>
        [OperationContract]
        [Description("获取操作员列表  ma_pr_get_operator_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOperatorList")]
        Stream GetOperatorList(MaPrGetOperatorListReq req);

        /// <summary>
        /// Returns operator permission grants.
        /// </summary>
        [OperationContract]
        [Description("获取权限列表  ma_pr_get_oper_grant")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOperGrant")]
        Stream GetOperGrant(MaPrGetOperGrantReq req);

        /// <summary>
        /// Lists payment methods.
        /// </summary>
        [OperationContract]
        [Description("获取支付方式列表  ma_pr_get_payment_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPaymentList")]
        Stream GetPaymentList(MaPrGetPaymentListReq req);

        /// <summary>
        /// Lists region records.
        /// </summary>
        [OperationContract]
        [Description("获取区域信息列表  ma_pr_get_region_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRegionList")]
        Stream GetRegionList(MaPrGetRegionListReq req);


        /// <summary>
        /// Uploads a wholesale order, which the sales order list and approval endpoints then work
        /// with.
        /// </summary>
        [OperationContract]
        [Description("上传订单 ma_pr_insert_ticket_order")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertTicketOrder")]
        Stream InsertTicketOrder(MaPrInsertTicketOrderReq req);





        /// <summary>
        /// Its Description gives only the tag ma_pr_get_sales_order_orilist. Other orilist
        /// endpoints in this contract describe themselves as original-document lists.
        /// </summary>
        [OperationContract]
        [Description("获取 ma_pr_get_sales_order_orilist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesOrderOriList")]
        Stream GetSalesOrderOriList(MaPrGetSalesOrderOriListReq req);


        /// <summary>
        /// Sales-document counterpart of GetSalesOrderOriList. Its Description also carries only
        /// its tag.
        /// </summary>
        [OperationContract]
        [Description("获取  ma_pr_get_sales_orilist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSalesOriList")]
        Stream GetSalesOriList(MaPrGetSalesOriListReq req);


        /// <summary>
        /// Returns device information. Its request type is GetMachineCodeReq, the one here without
        /// the MaPr prefix or a Model.Api qualifier.
        /// </summary>
        [OperationContract]
        [Description("获取  设备信息")]
        [WebInvoke(Method = "POST", UriTemplate = "GetMachineCode")]
        Stream GetMachineCode(GetMachineCodeReq req);


        /// <summary>
        /// Returns the system time as the server side reports it.
        /// </summary>
        [OperationContract]
        [Description("获取  系统时间")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSqlServerTime")]
        Stream GetSqlServerTime(SqlServerTimeReq req);

        /// <summary>
        /// Returns cashier records.
        /// </summary>
        [OperationContract]
        [Description("获取  收银员 ma_pr_getcashier")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCashier")]
        Stream GetCashier(MaPrGetCashierReq req);


        /// <summary>
        /// Registers a POS terminal number created offline.
        /// </summary>
        [OperationContract]
        [Description("线下注册的POS机号 ma_pr_regedit_cash ")]
        [WebInvoke(Method = "POST", UriTemplate = "RegeditCash")]
        Stream RegeditCash(MaPrRegeditCashReq req);

        /// <summary>
        /// Approves a sales order. Each approve endpoint in this contract takes its own request
        /// type, so no single approval body is shared across document kinds.
        /// </summary>
        [OperationContract]
        [Description("订单审核 ma_pr_approve_sales_order ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveSalesOrder")]
        Stream ApproveSalesOrder(MaPrApproveSalesOrderReq req);

        /// <summary>
        /// Lists special (promotional) prices.
        /// </summary>
        [OperationContract]
        [Description("获取特价列表 ma_pr_get_spec_price ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSpecPrice")]
        Stream GetSpecPrice(MaPrGetSpecPriceReq req);


        /// <summary>
        /// Lists customer wholesale price classes.
        /// </summary>
        [OperationContract]
        [Description("获取客户价格等级列表 ma_pr_get_customer_PifaPriceClass_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCustomerPifaPriceClassList")]
        Stream GetCustomerPifaPriceClassList(MaPrGetCustomerPifaPriceClassListReq req);


        /// <summary>
        /// Approves a wholesale sales document.
        /// </summary>
        [OperationContract]
        [Description("批发单审核 ma_pr_approve_sales ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveSales")]
        Stream ApproveSales(MaPrApproveSalesReq req);



        /// <summary>
        /// Approves a wholesale return document.
        /// </summary>
        [OperationContract]
        [Description("批发退货单审核 ma_pr_approve_sales_return ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveSalesReturn")]
        Stream ApproveSalesReturn(MaPrApproveSalesReturnReq req);


        /// <summary>
        /// Returns system configuration entries.
        /// </summary>
        [OperationContract]
        [Description("获取系統配置信息 ma_pr_get_system_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSystemList")]
        Stream GetSystemList(MaPrGetSystemListReq req);

        /// <summary>
        /// Second branch-list endpoint. Its request type differs from the one GetBranchList takes,
        /// so the two accept different bodies.
        /// </summary>
        [OperationContract]
        [Description("获取门店列表2 ma_pr_get_branch_list_query ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchListQuery")]
        Stream GetBranchListQuery(MaPrGetBranchListQueryWXReq req);


        /// <summary>
        /// Voids a wholesale order.
        /// </summary>
        [OperationContract]
        [Description("作废批发订单   ma_pr_discard_sales_order  ")]
        [WebInvoke(Method = "POST", UriTemplate = "DiscardSalesOrder")]
        Stream DiscardSalesOrder(MaPrDiscardSalesOrderReq req);


        /// <summary>
        /// Lists receiving (goods-in inspection) notes.
        /// </summary>
        [OperationContract]
        [Description("获取验收入库列表   ma_pr_get_receiving_note_list  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingNoteList")]
        Stream GetReceivingNoteList(MaPrGetReceivingNoteListReq req);

        /// <summary>
        /// Lists stock requisition documents.
        /// </summary>
        [OperationContract]
        [Description("获取要货申请单列表   ma_pr_get_request_list  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRequestList")]
        Stream GetRequestList(MaPrGetRequestListReq req);


        /// <summary>
        /// Saves a receiving note. ApproveReceivingNote is the separate endpoint that approves a
        /// saved note.
        /// </summary>
        [OperationContract]
        [Description("保存验收入库   ma_pr_insert_receiving_note  ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertReceivingNote")]
        Stream InsertReceivingNote(MaPrInsertReceivingNoteReq req);


        /// <summary>
        /// Uploads a stock requisition. ApproveRequest is the endpoint that approves one.
        /// </summary>
        [OperationContract]
        [Description("上传要货申请单   ma_pr_insert_request  ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertRequest")]
        Stream InsertRequest(MaPrInsertRequestReq req);


        /// <summary>
        /// Returns one receiving note's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取验收入库明细   ma_pr_get_receiving_note_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingNoteInfo")]
        Stream GetReceivingNoteInfo(MaPrGetReceivingNoteInfoReq req);


        /// <summary>
        /// Endpoint at path DsSheetList. Its Description holds only its tag.
        /// </summary>
        [OperationContract]
        [Description("ma_pr_ds_sheet_list   ma_pr_ds_sheet_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "DsSheetList")]
        Stream DsSheetList(MaPrDsSheetListReq req);


        /// <summary>
        /// Returns delivery master data. Its Description holds only its tag.
        /// </summary>
        [OperationContract]
        [Description("ma_pr_get_delivery_master   ma_pr_get_delivery_master ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryMaster")]
        Stream GetDeliveryMaster(MaPrGetDeliveryMasterReq req);

        /// <summary>
        /// Lists purchase orders as original documents, the source documents other sheets can be
        /// built from.
        /// </summary>
        [OperationContract]
        [Description("采购订单列表（原单）   ma_pr_get_purchase_order_orilist ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPurchaseOrderOrilist")]
        Stream GetPurchaseOrderOrilist(MaPrGetPurchaseOrderOrilistReq req);

        /// <summary>
        /// Approves a stock requisition of the kind InsertRequest saves.
        /// </summary>
        [OperationContract]
        [Description("ma_pr_approve_request   ma_pr_approve_request ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveRequest")]
        Stream ApproveRequest(MaPrApproveRequestReq req);


        /// <summary>
        /// Lists purchase returns.
        /// </summary>
        [OperationContract]
        [Description("获取采购退货列表   ma_pr_get_receiving_return_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingReturnList")]
        Stream GetReceivingReturnList(MaPrGetReceivingReturnListReq req);


        /// <summary>
        /// Returns one purchase return's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取采购退货明细   ma_pr_get_receiving_return_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingReturnInfo")]
        Stream GetReceivingReturnInfo(MaPrGetReceivingReturnInfoReq req);


        /// <summary>
        /// Creates a purchase return. ApproveReceivingReturn is its approval endpoint.
        /// </summary>
        [OperationContract]
        [Description(" 新增采购退货   ma_pr_insert_receiving_return ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertReceivingReturn")]
        Stream InsertReceivingReturn(MaPrInsertReceivingReturnReq req);


        /// <summary>
        /// Serves requisition details under the tag ma_pr_get_request_info, pairing with
        /// GetRequestList.
        /// </summary>
        [OperationContract]
        [Description(" 新增要货申请明细   ma_pr_get_request_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRequestInfo")]
        Stream GetRequestInfo(MaPrGetRequestInfoReq req);


        /// <summary>
        /// Returns one purchase order's detail lines by document number.
        /// </summary>
        [OperationContract]
        [Description(" 根据单号获采购订单明细   ma_pr_get_purchase_order_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPurchaseOrderInfo")]
        Stream GetPurchaseOrderInfo(MaPrGetPurchaseOrderInfoReq req);

        /// <summary>
        /// Creates a delivery or transfer outbound document. ApproveDelivery and ApproveTransferout
        /// are the approval endpoints for those two kinds.
        /// </summary>
        [OperationContract]
        [Description("  新增配送/调拨出库单   ma_pr_insert_transfer_out ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertTransferOut")]
        Stream InsertTransferOut(MaPrInsertTransferOutReq req);


        /// <summary>
        /// Lists delivery documents.
        /// </summary>
        [OperationContract]
        [Description(" 配送单列表   ma_pr_get_delivery_list  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryList")]
        Stream GetDeliveryList(MaPrGetDeliveryListReq req);


        /// <summary>
        /// Lists requisitions as original documents.
        /// </summary>
        [OperationContract]
        [Description("  要货申请单列表（原单）   ma_pr_get_request_orilist ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRequestOrilist")]
        Stream GetRequestOrilist(MaPrGetRequestOrilistReq req);


        /// <summary>
        /// Returns one delivery document's detail lines.
        /// </summary>
        [OperationContract]
        [Description(" 配送单明细   ma_pr_get_delivery_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryInfo")]
        Stream GetDeliveryInfo(MaPrGetDeliveryInfoReq req);


        /// <summary>
        /// Lists purchase receiving original documents.
        /// </summary>
        [OperationContract]
        [Description("获取采购收货原单  ma_pr_get_receiving_note_orilist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingNoteOrilist")]
        Stream GetReceivingNoteOrilist(MaPrGetReceivingNoteOrilistReq req);


        /// <summary>
        /// Returns the lines of one purchase receiving original document. It pairs with
        /// GetReceivingNoteOrilist.
        /// </summary>
        [OperationContract]
        [Description("获取采购收货取原单明细 ma_pr_get_receiving_note_oriinfo ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReceivingNoteOriinfo")]
        Stream GetReceivingNoteOriinfo(MaPrGetReceivingNoteOriinfoReq req);


        /// <summary>
        /// Approves a receiving note saved through InsertReceivingNote.
        /// </summary>
        [OperationContract]
        [Description(" 审核验收入库 ma_pr_approve_receiving_note ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveReceivingNote")]
        Stream ApproveReceivingNote(MaPrApproveReceivingNoteReq req);


        /// <summary>
        /// Approves a purchase return created through InsertReceivingReturn.
        /// </summary>
        [OperationContract]
        [Description(" 审核采购退货 ma_pr_approve_receiving_return ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveReceivingReturn")]
        Stream ApproveReceivingReturn(MaPrApproveReceivingReturnReq req);

        /// <summary>
        /// Approves a delivery outbound document.
        /// </summary>
        [OperationContract]
        [Description("审核配送出库单 ma_pr_approve_delivery  ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveDelivery")]
        Stream ApproveDelivery(MaPrApproveDeliveryReq req);


        /// <summary>
        /// Lists delivery documents as originals.
        /// </summary>
        [OperationContract]
        [Description("配送单列表（原单） ma_pr_get_delivery_orilist  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryOrilist")]
        Stream GetDeliveryOrilist(MaPrGetDeliveryOrilistReq req);


        /// <summary>
        /// Returns one delivery receipt's detail lines.
        /// </summary>
        [OperationContract]
        [Description("配送收货单明细 ma_pr_get_delivery_receiving_info  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReceivingInfo")]
        Stream GetDeliveryReceivingInfo(MaPrGetDeliveryReceivingInfoReq req);


        /// <summary>
        /// Lists delivery receipts.
        /// </summary>
        [OperationContract]
        [Description("配送收货单列表 ma_pr_get_delivery_receiving_list   ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReceivingList")]
        Stream GetDeliveryReceivingList(MaPrGetDeliveryReceivingListReq req);


        /// <summary>
        /// Approves a delivery receipt.
        /// </summary>
        [OperationContract]
        [Description("审核配送收货单    ma_pr_approve_delivery_receiving   ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveDeliveryReceiving")]
        Stream ApproveDeliveryReceiving(MaPrApproveDeliveryReceivingReq req);


        /// <summary>
        /// Saves a delivery receipt. ApproveDeliveryReceiving is the endpoint that approves it.
        /// </summary>
        [OperationContract]
        [Description("保存配送收货单 ma_pr_insert_delivery_receiving ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertDeliveryReceiving")]
        Stream InsertDeliveryReceiving(MaPrInsertDeliveryReceivingReq req);


        /// <summary>
        /// Returns stocktaking batches, the batches that batch stocktaking documents belong to.
        /// </summary>
        [OperationContract]
        [Description("获取盘点批次 ma_pr_get_check_init ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCheckInit")]
        Stream GetCheckInit(MaPrGetCheckInitReq req);

        /// <summary>
        /// Returns one transfer's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取调拨明细 ma_pr_get_transferout_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferoutInfo")]
        Stream GetTransferoutInfo(MaPrGetTransferoutInfoReq req);


        /// <summary>
        /// Lists transfer documents.
        /// </summary>
        [OperationContract]
        [Description("获取调拨单列表 ma_pr_get_transferout_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferoutList")]
        Stream GetTransferoutList(MaPrGetTransferoutListReq req);




        /// <summary>
        /// Lists transfers as original documents.
        /// </summary>
        [OperationContract]
        [Description("获取调拨单列表（原单） ma_pr_get_transferout_orilist ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferoutOrilist")]
        Stream GetTransferoutOrilist(MaPrGetTransferoutOrilistReq req);


        /// <summary>
        /// Approves a transfer.
        /// </summary>
        [OperationContract]
        [Description("审核调拨单 ma_pr_approve_transferout ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveTransferout")]
        Stream ApproveTransferout(MaPrApproveTransferoutReq req);





        /// <summary>
        /// Lists delivery special prices. WCF compares UriTemplate literal segments without regard
        /// to case, so two templates differing only in letter case would collide.
        /// </summary>
        [OperationContract]
        [Description("获取配送特价列表  ma_pr_get_itemdeliveryspec_price_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryspecPrice")]
        Stream GetDeliveryspecPrice(MaPrGetDeliveryspecPriceReq req);


        /// <summary>
        /// Lists delivery grade prices.
        /// </summary>
        [OperationContract]
        [Description("获取配送等级价格列表   ma_pr_get_itemdeliveryclassprice_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemdeliveryclasspriceList")]
        Stream GetItemdeliveryclasspriceList(MaPrGetItemdeliveryclasspriceListReq req);


        /// <summary>
        /// Lists delivery prices for franchise stores.
        /// </summary>
        [OperationContract]
        [Description("获取加盟店配送价格列表   ma_pr_get_itemdeliveryprice_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemdeliverypriceList")]
        Stream GetItemdeliverypriceList(MaPrGetItemdeliverypriceListReq req);


        /// <summary>
        /// Saves a stocktaking document.
        /// </summary>
        [OperationContract]
        [Description("保存盘点单   ma_pr_insert_stocktaking ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertStocktaking")]
        Stream InsertStocktaking(MaPrInsertStocktakingReq req);


        /// <summary>
        /// Returns one batch stocktaking document's lines.
        /// </summary>
        [OperationContract]
        [Description("获取批次盘点单明细 ma_pr_get_stocktaking_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetStocktakingInfo")]
        Stream GetStocktakingInfo(MaPrGetStocktakingInfoReq req);


        /// <summary>
        /// Lists batch stocktaking documents.
        /// </summary>
        [OperationContract]
        [Description("获取批次盘点单列表 ma_pr_get_stocktaking_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetStocktakingList")]
        Stream GetStocktakingList(MaPrGetStocktakingListReq req);


        /// <summary>
        /// Saves a transfer receipt. ApproveTransferin is the endpoint that approves it.
        /// </summary>
        [OperationContract]
        [Description("保存调拨收货 ma_pr_insert_transfer_in ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertTransferIn")]
        Stream InsertTransferIn(MaPrInsertTransferInReq req);


        /// <summary>
        /// Lists transfer receipts.
        /// </summary>
        [OperationContract]
        [Description("获取调拨收货列表 ma_pr_get_transferin_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferinList")]
        Stream GetTransferinList(MaPrGetTransferinListReq req);


        /// <summary>
        /// Returns one transfer receipt's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取调拨收货明细 ma_pr_get_transferin_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferinInfo")]
        Stream GetTransferinInfo(MaPrGetTransferinInfoReq req);


        /// <summary>
        /// Approves a transfer receipt.
        /// </summary>
        [OperationContract]
        [Description("审核调拨收货 ma_pr_approve_transferin ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveTransferin")]
        Stream ApproveTransferin(MaPrApproveTransferinReq req);


        /// <summary>
        /// Returns one fast stocktaking document's lines. Fast stocktaking has its own list, insert
        /// and approve endpoints, separate from batch stocktaking.
        /// </summary>
        [OperationContract]
        [Description("快速盘点单明细 ma_pr_get_faststocktaking_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFaststocktakingInfo")]
        Stream GetFaststocktakingInfo(MaPrGetFaststocktakingInfoReq req);


        /// <summary>
        /// Lists fast stocktaking documents.
        /// </summary>
        [OperationContract]
        [Description("快速盘点单列表 ma_pr_get_faststocktaking_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFaststocktakingList")]
        Stream GetFaststocktakingList(MaPrGetFaststocktakingListReq req);


        /// <summary>
        /// Saves a fast stocktaking document. ApproveFastStocktaking is the endpoint that approves
        /// it.
        /// </summary>
        [OperationContract]
        [Description("保存快速盘点单 ma_pr_insert_fast_stocktaking  ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFastStocktaking")]
        Stream InsertFastStocktaking(MaPrInsertFastStocktakingReq req);


        /// <summary>
        /// Lists suppliers for a given operator. It is the operator-scoped form of GetSupplierList.
        /// </summary>
        [OperationContract]
        [Description("根据操作员获取供应商列表 ma_pr_get_supplier_list_query  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSupplierListQuery")]
        Stream GetSupplierListQuery(MaPrGetSupplierListQueryReq req);


        /// <summary>
        /// Creates a price-label print request.
        /// </summary>
        [OperationContract]
        [Description("新增价签打印申请单 ma_pr_insert_print_code  ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPrintCode")]
        Stream InsertPrintCode(MaPrInsertPrintCodeReq req);


        /// <summary>
        /// Lists price-label print requests.
        /// </summary>
        [OperationContract]
        [Description("获取价签打印申请单列表ma_pr_get_print_code_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintCodeList")]
        Stream GetPrintCodeList(MaPrGetPrintCodeListReq req);


        /// <summary>
        /// Returns one price-label print request's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取价签打印申请单明细 ma_pr_get_print_code_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintCodeInfo")]
        Stream GetPrintCodeInfo(MaPrGetPrintCodeInfoReq req);



        /// <summary>
        /// Takes a scanned item barcode and returns that item's detailed data.
        /// </summary>
        [OperationContract]
        [Description("扫描商品条码，返回商品详细数据 ma_pr_get_pos_item_detail ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPosItemDetail")]
        Stream GetPosItemDetail(MaPrGetPosItemDetailReq req);


        /// <summary>
        /// Approves a fast stocktaking document.
        /// </summary>
        [OperationContract]
        [Description("审核快速盘点 ma_pr_approve_fast_stocktaking ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveFastStocktaking")]
        Stream ApproveFastStocktaking(MaPrApproveFastStocktakingReq req);


        /// <summary>
        /// Returns an item's special-price records, used by the list under item lookup.
        /// </summary>
        [OperationContract]
        [Description("获取商品特价信息（商品查询下面列表使用） ma_pr_report_itemspec")]
        [WebInvoke(Method = "POST", UriTemplate = "ReportItemspec")]
        Stream ReportItemspec(MaPrReportItemspecReq req);


        /// <summary>
        /// Looks up a member from whichever identifier is entered (card number, mobile number or ID
        /// number), all through one request type.
        /// </summary>
        [OperationContract]
        [Description("根据录入的会员信息（卡号、手机号码、身份号）返回对应的会员信息 ma_pr_get_pos_vip_detail ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPosVipDetail")]
        Stream GetPosVipDetail(MaPrGetPosVipDetailReq req);


        /// <summary>
        /// Item lookup report.
        /// </summary>
        [OperationContract]
        [Description("商品查询  ma_pr_report_iteminfo ")]
        [WebInvoke(Method = "POST", UriTemplate = "ReportIteminfo")]
        Stream ReportIteminfo(MaPrReportIteminfoReq req);


        /// <summary>
        /// Serves the tag ma_pr_report_itemstock_branch, the branch form of ReportItemstock.
        /// </summary>
        [OperationContract]
        [Description("获取批发销售单列表(门店) ma_pr_report_itemstock_branch ")]
        [WebInvoke(Method = "POST", UriTemplate = "ReportItemstockBranch")]
        Stream ReportItemstockBranch(MaPrReportItemstockBranchReq req);


        /// <summary>
        /// Serves the tag ma_pr_report_itemstock.
        /// </summary>
        [OperationContract]
        [Description("获取批发销售单列表 ma_pr_report_itemstock ")]
        [WebInvoke(Method = "POST", UriTemplate = "ReportItemstock")]
        Stream ReportItemstock(MaPrReportItemstockReq req);


        /// <summary>
        /// Places a real offline order from retail billing.
        /// </summary>
        [OperationContract]
        [Description("零售开单线下真实下单 ma_pr_insert_pos_sale_re ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPosSaleRe")]
        Stream InsertPosSaleRe(MaPrInsertPosSaleReReq req);


        /// <summary>
        /// Lists item categories.
        /// </summary>
        [OperationContract]
        [Description("获取商品类别列表 ma_pr_get_itemcls_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemclsList")]
        Stream GetItemclsList(MaPrGetItemclsListReq req);


        /// <summary>
        /// Accepts item information and returns prices for it.
        /// </summary>
        [OperationContract]
        [Description("上传商品信息返回价格  ma_pr_get_item_detail_pre ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemDetailPre")]
        Stream GetItemDetailPre(MaPrGetItemDetailPreReq req);


        /// <summary>
        /// Returns a sector and password. Its request type is written as Model.Api.SectorAndPwdReq.
        /// A using directive imports only types, not nested namespaces, so that name is resolved by
        /// searching the enclosing namespaces.
        /// </summary>
        [OperationContract]
        [Description("获取扇区和密码   ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSectorAndPwd")]
        Stream GetSectorAndPwd(Model.Api.SectorAndPwdReq req);


        /// <summary>
        /// Checks whether an Android app version matches the assistant. The template has no
        /// variables, so producttype and currversion travel in the request body, not the URI.
        /// </summary>
        [OperationContract]
        [Description("检验android，app 与助手的版本对应关系 producttype：1复核业务,2店务通业务，3自助购业务；currversion：当前android app版本   ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAppVersionStatus")]
        Stream GetAppVersionStatus(Model.Api.AppVersionStatusReq req);


        /// <summary>
        /// Returns receipt print settings for retail billing. Its request type also comes from the
        /// Model.Api namespace.
        /// </summary>
        [OperationContract]
        [Description("零售开单：获取打印小票设置")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintSetting")]
        Stream GetPrintSetting(Model.Api.PrintSettingReq req);


        /// <summary>
        /// Returns payment account data at path GetPayAccount, taking Model.Api.PayAccountReq.
        /// </summary>
        [OperationContract]
        [Description("零售开单：获取打印小票设置")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPayAccount")]
        Stream GetPayAccount(Model.Api.PayAccountReq req);


        /// <summary>
        /// Returns member card payment information.
        /// </summary>
        [OperationContract]
        [Description("获取会员卡支付信息 ma_pr_get_vip_pay_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipPayDetail")]
        Stream GetVipPayDetail(MaPrGetVipPayDetailReq req);


        /// <summary>
        /// Syncs member payment records.
        /// </summary>
        [OperationContract]
        [Description("会员支付记录同步接口 ma_pr_insert_vip_cost")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertVipCost")]
        Stream InsertVipCost(MaPrInsertVipCostReq req);




        /// <summary>
        /// Logs a user out.
        /// </summary>
        [OperationContract]
        [Description("用戶退出  ")]
        [WebInvoke(Method = "POST", UriTemplate = "UserOffline")]
        Stream UserOffline(UserOfflineReq req);

        /// <summary>
        /// Forces a user out. It takes a request type separate from UserOffline's, so the two
        /// accept different bodies.
        /// </summary>
        [OperationContract]
        [Description("強制用戶退出  ")]
        [WebInvoke(Method = "POST", UriTemplate = "ForceUserOffline")]
        Stream ForceUserOffline(ForceUserOfflineReq req);


        /// <summary>
        /// Second customer-list endpoint with its own request type.
        /// </summary>
        [OperationContract]
        [Description("获取客户资料列表2  ma_pr_get_customer_list_query")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCustomerListQuery")]
        Stream GetCustomerListQuery(MaPrGetCustomerListQueryReq req);


        /// <summary>
        /// Returns an IP address and port. The path and the Description tag are both
        /// PdaRestfulConfig.
        /// </summary>
        [OperationContract]
        [Description("获取IP地址和端口  PdaRestfulConfig")]
        [WebInvoke(Method = "POST", UriTemplate = "PdaRestfulConfig")]
        Stream PdaRestfulConfig(PdaRestfulConfigReq req);


        /// <summary>
        /// Deletes a document through a single endpoint, while creation and approval are split per
        /// document kind.
        /// </summary>
        [OperationContract]
        [Description("删除单据  ma_pr_sheet_delete")]
        [WebInvoke(Method = "POST", UriTemplate = "SheetDelete")]
        Stream SheetDelete(MaPrSheetDeleteReq req);




        /// <summary>
        /// Lists the stores in a combined price adjustment.
        /// </summary>
        [OperationContract]
        [Description("获取综合调价单门店列表  ma_pr_get_priceadjustment_branch_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPriceadjustmentBranchList")]
        Stream GetPriceadjustmentBranchList(MaPrGetPriceadjustmentBranchListReq req);


        /// <summary>
        /// Returns one combined price adjustment's information.
        /// </summary>
        [OperationContract]
        [Description("获取综合调价单信息  ma_pr_get_priceadjustment_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPriceadjustmentInfo")]
        Stream GetPriceadjustmentInfo(MaPrGetPriceadjustmentInfoReq req);


        /// <summary>
        /// Lists combined price adjustments.
        /// </summary>
        [OperationContract]
        [Description("获取综合调价单列表  ma_pr_get_priceadjustment_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPriceadjustmentList")]
        Stream GetPriceadjustmentList(MaPrGetPriceadjustmentListReq req);


        /// <summary>
        /// Inserts a combined price adjustment. ApprovePriceadjustment is the endpoint that
        /// approves it.
        /// </summary>
        [OperationContract]
        [Description("插入综合调价单  ma_pr_insert_priceadjustment")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPriceadjustment")]
        Stream InsertPriceadjustment(MaPrInsertPriceadjustmentReq req);


        /// <summary>
        /// Approves a combined price adjustment.
        /// </summary>
        [OperationContract]
        [Description("审核综合调价单  ma_pr_approve_priceadjustment")]
        [WebInvoke(Method = "POST", UriTemplate = "ApprovePriceadjustment")]
        Stream ApprovePriceadjustment(MaPrApprovePriceadjustmentReq req);


        /// <summary>
        /// Approves a purchase order.
        /// </summary>
        [OperationContract]
        [Description("审核采购单  ma_pr_approve_purchase_order")]
        [WebInvoke(Method = "POST", UriTemplate = "ApprovePurchaseOrder")]
        Stream ApprovePurchaseOrder(MaPrApprovePurchaseOrderReq req);


        /// <summary>
        /// Serves the tag ma_pr_get_purchase_order_list at path GetPurchaseOrderList.
        /// </summary>
        [OperationContract]
        [Description("审核采购订单  ma_pr_get_purchase_order_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPurchaseOrderList")]
        Stream GetPurchaseOrderList(MaPrGetPurchaseOrderListReq req);


        /// <summary>
        /// Adds a purchase order. InsertPurchaseOrderForMP takes the same
        /// MaPrInsertPurchaseOrderReq at a different path, so one body shape is accepted by both.
        /// </summary>
        [OperationContract]
        [Description("新增采购订单  ma_pr_insert_purchase_order")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPurchaseOrder")]
        Stream InsertPurchaseOrder(MaPrInsertPurchaseOrderReq req);

        /// <summary>
        /// 小蜜进货
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("小蜜优采-新增采购订单  ma_pr_insert_bestpurchase")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPurchaseOrderForMP")]
        Stream InsertPurchaseOrderForMP(MaPrInsertPurchaseOrderReq req);





        /// <summary>
        /// Lists delivery receipt originals.
        /// </summary>
        [OperationContract]
        [Description("获取配送收货单原单  ma_pr_get_delivery_receiving_orilist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReceivingOrilist")]
        Stream GetDeliveryReceivingOrilist(MaPrGetDeliveryReceivingOrilistReq req);


        /// <summary>
        /// Returns one delivery return's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取配退单明细  ma_pr_get_delivery_return_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReturnInfo")]
        Stream GetDeliveryReturnInfo(MaPrGetDeliveryReturnInfoReq req);


        /// <summary>
        /// Lists delivery returns.
        /// </summary>
        [OperationContract]
        [Description("获取配退单列表  ma_pr_get_delivery_return_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReturnList")]
        Stream GetDeliveryReturnList(MaPrGetDeliveryReturnListReq req);


        /// <summary>
        /// Lists delivery return originals.
        /// </summary>
        [OperationContract]
        [Description("获取配退单原单列表 ma_pr_get_delivery_return_orilist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReturnOrilist")]
        Stream GetDeliveryReturnOrilist(MaPrGetDeliveryReturnOrilistReq req);



        /// <summary>
        /// Returns one delivery return receipt's detail lines.
        /// </summary>
        [OperationContract]
        [Description("获取配退收货单明细 ma_pr_get_delivery_return_receiving_info  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReturnReceivingInfo")]
        Stream GetDeliveryReturnReceivingInfo(MaPrGetDeliveryReturnReceivingInfoReq req);


        /// <summary>
        /// Lists delivery return receipts.
        /// </summary>
        [OperationContract]
        [Description("获取配退收货单列表 ma_pr_get_delivery_return_receiving_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDeliveryReturnReceivingList")]
        Stream GetDeliveryReturnReceivingList(MaPrGetDeliveryReturnReceivingListReq req);


        /// <summary>
        /// Adds a delivery return receipt. ApproveDeliveryReturnReceiving is the endpoint that
        /// approves it.
        /// </summary>
        [OperationContract]
        [Description("新增配退收货单   ma_pr_insert_delivery_return_receiving")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertDeliveryReturnReceiving")]
        Stream InsertDeliveryReturnReceiving(MaPrInsertDeliveryReturnReceivingReq req);


        /// <summary>
        /// Approves a delivery return.
        /// </summary>
        [OperationContract]
        [Description("审核配退单 ma_pr_approve_delivery_return ")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveDeliveryReturn")]
        Stream ApproveDeliveryReturn(MaPrApproveDeliveryReturnReq req);


        /// <summary>
        /// Approves a delivery return receipt.
        /// </summary>
        [OperationContract]
        [Description("审核配退单收货单   ma_pr_approve_delivery_return_receiving")]
        [WebInvoke(Method = "POST", UriTemplate = "ApproveDeliveryReturnReceiving")]
        Stream ApproveDeliveryReturnReceiving(MaPrApproveDeliveryReturnReceivingReq req);


        /// <summary>
        /// Returns shared order details. The path is GetOrderDetail and the request type is
        /// OrderShareReq.
        /// </summary>
        [OperationContract]
        [Description("获取分享订单详情 ma_pr_billshare")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOrderDetail")]
        Stream GetOrderDetail(OrderShareReq req);


        /// <summary>
        /// Lists templates. The four template endpoints all take AttachmentReq, so a client sends
        /// one body shape to each, and the implementation decides which fields each reads.
        /// </summary>
        [OperationContract]
        [Description("获取模板列表")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAttachmentList")]
        Stream GetAttachmentList(AttachmentReq req);


        /// <summary>
        /// Returns one template's details.
        /// </summary>
        [OperationContract]
        [Description("模板详情")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAttachmentDetail")]
        Stream GetAttachmentDetail(AttachmentReq req);



        /// <summary>
        /// Deletes a template.
        /// </summary>
        [OperationContract]
        [Description("删除模板")]
        [WebInvoke(Method = "POST", UriTemplate = "DeleteAttachment")]
        Stream DeleteAttachment(AttachmentReq req);



        /// <summary>
        /// Edits a template.
        /// </summary>
        [OperationContract]
        [Description("编辑模板")]
        [WebInvoke(Method = "POST", UriTemplate = "EditAttachment")]
        Stream EditAttachment(AttachmentReq req);
        #region 重写接口

        /// <summary>
        /// Returns item print data for label printing.
        /// </summary>
        [OperationContract]
        [Description("获取商品打印数据 ma_pr_getItemPrintData")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemPrintData")]
        Stream GetItemPrintData(MaPrItemPrintReq req);

        /// <summary>
        /// Returns the dictionary list of item print columns.
        /// </summary>
        [OperationContract]
        [Description("获取字典列表 ma_pr_getItemPrintColumn")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemPrintColumn")]
        Stream GetItemPrintColumn(ItemPrintColumnReq req);


        /// <summary>
        /// Lists shopping cart items.
        /// </summary>
        [OperationContract]
        [Description("获取购物车商品列表 ma_pr_get_ShoppingCar_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetShoppingCartList")]
        Stream GetShoppingCartList(ShoppingCartReq req);

        /// <summary>
        /// Checks authorization grant state using the same AccessTokenReq that GetAccessToken
        /// takes.
        /// </summary>
        [OperationContract]
        [Description("检测授权状态")]
        [WebInvoke(Method = "POST", UriTemplate = "CheckGrantState")]
        Stream CheckGrantState(AccessTokenReq req);

        /// <summary>
        /// Performs member payment and writes the payment ledger in one call. The path is matched
        /// exactly as spelled, InserOrderAndCost.
        /// </summary>
        [OperationContract]
        [Description("会员支付和写入支付流水")]
        [WebInvoke(Method = "POST", UriTemplate = "InserOrderAndCost")]
        Stream InserOrderAndCost(MaPrVipCostAndPayReq req);

        /// <summary>
        /// Member points-card payment.
        /// </summary>
        [OperationContract]
        [Description("会员积分卡支付   ma_pr_insert_vip_jfpay")]
        [WebInvoke(Method = "POST", UriTemplate = "VipIntegralPay")]
        Stream VipIntegralPay(MaPrVipIntegralPayReq req);

        /// <summary>
        /// Second unit-list endpoint, reusing GetItemUnitList's request type. WCF requires each
        /// method-and-template pair to be unique within a contract, so sharing a request type is
        /// fine but a repeated path would stop the host from opening.
        /// </summary>
        [OperationContract]
        [Description("获取一品多包装列表2  ma_pr_get_itemunit_lists")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemUnitListRe")]
        Stream GetItemUnitListRe(MaPrGetItemUnitListReq req);
        #endregion
    }


}
