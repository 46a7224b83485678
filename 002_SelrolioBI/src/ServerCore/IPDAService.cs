using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.Other;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.ZhongTai;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    ///ABU PDA 服务契约
    /// </summary>
    [ServiceContract]
    public interface IPDAService
    {
        /// <summary>
        /// 增量下载时间戳表db2_pda_pr_get_down_stamp
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetRowVersion")]
        [Description("增量下载时间戳表 pda_pr_get_down_stamp")]
        Stream GetRowVersion(DownStampRequset req);

        /// <summary>
        /// 下载时间戳表 pda_pr_get_down_stamps
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetRowVersion2")]
        [Description("下载时间戳表 pda_pr_get_down_stamps")]
        Stream GetRowVersion2(DownStampRequset2 req);

        /// <summary>
        /// 机构信息表  pda_pr_get_branch_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitBranchInfoList")]
        [Description("机构信息表 pda_pr_get_branch_info")]
        Stream GetBitBranchInfoList(BitBranchInfoRequest req);

        /// <summary>
        /// 客户信息表  pda_pr_get_client_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitClientInfoList")]
        [Description("客户信息表 pda_pr_get_client_info")]
        Stream GetBitClientInfoList(BitClientInfoRequest req);

        /// <summary>
        /// 客户商品价格对应表  pda_pr_get_cust_price
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitCustPriceList")]
        [Description("客户商品价格对应表 pda_pr_get_cust_price")]
        Stream GetBitCustPriceList(BitCustPriceRequest req);

        /// <summary>
        /// 一品多码表 pda_pr_get_item_barcode
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemBarcodeList")]
        [Description("一品多码表  pda_pr_get_item_barcode")]
        Stream GetBitItemBarcodeList(BitItemBarcodeRequest req);

        /// <summary>
        /// 商品信息表 pda_pr_get_item_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemInfoList")]
        [Description("商品信息表 pda_pr_get_item_info")]
        Stream GetBitItemInfoList(BitItemInfoRequest req); 

        /// <summary>
        /// 商品门店价格表 pda_pr_get_warehouse_item_price
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemPriceList")]
        [Description("商品门店价格表 pda_pr_get_warehouse_item_price")]
        Stream GetBitItemPriceList(BitItemPriceRequest req);

        /// <summary>
        /// 批发等级价表	pda_pr_get_item_smprice 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemSmpriceList")]
        [Description("批发等级价表 pda_pr_get_item_smprice")]
        Stream GetBitItemSmpriceList(BitItemSmpriceRequest req); 

        /// <summary>
        /// 离线库存表 pda_pr_get_offLine_stock
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemStockList")]
        [Description("离线库存表 pda_pr_get_offLine_stock")]
        Stream GetBitItemStockList(BitItemStockRequest req);

        /// <summary>
        ///一品多商表 pda_pr_get_item_sup
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemSupList")]
        [Description("一品多商表 pda_pr_get_item_sup")]
        Stream GetBitItemSupList(BitItemSupRequest req); 

        /// <summary>
        ///一品多包装表 pda_pr_get_item_unit
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitItemUnitList")]
        [Description("一品多包装表 pda_pr_get_item_unit")]
        Stream GetBitItemUnitList(BitItemUnitRequest req);


        /// <summary>
        /// 支付方式表 pda_pr_get_payment_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitPaymentInfoList")]
        [Description("支付方式表 pda_pr_get_payment_info")]
        Stream GetBitPaymentInfoList(BitPaymentInfoRequest req);

        /// <summary>
        /// 区域信息表 pda_pr_get_region
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitRegionInfoList")]
        [Description("区域信息表 pda_pr_get_region")] 
        Stream GetBitRegionInfoList(BitRegionInfoRequest req);  

        /// <summary>
        /// 供应商信息表  pda_pr_get_supcust_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitSupcustInfoList")]
        [Description("供应商信息表 pda_pr_get_supcust_info")]
        Stream GetBitSupcustInfoList(BitSupcustInfoRequest req);

        /// <summary>
        /// 采购订单明细表	pda_pr_get_purchase_order_detail 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotPurchaseOrderDetailList")]
        [Description("采购订单明细表\tpda_pr_get_purchase_order_detail ")]
        Stream GetCotPurchaseOrderDetailList(CotPurchaseOrderDetailRequest req);

        /// <summary>
        ///采购订单主表 pda_pr_get_purchase_order_master
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotPurchaseOrderMasterList")]
        [Description("采购订单主表 pda_pr_get_purchase_order_master")]
        Stream GetCotPurchaseOrderMasterList(CotPurchaseOrderMasterRequest req);

        /// <summary>
        /// 批发订单明细表	pda_pr_get_sales_order_detail 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotSalesOrderOriDetailList")]
        [Description("批发订单明细表\tpda_pr_get_sales_order_detail ")]
        Stream GetCotSalesOrderOriDetailList(CotSalesOrderOriDetailRequest req);

        /// <summary>
        /// 批发订单主表  pda_pr_get_sales_order_master
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotSalesOrderOriMasterList")]
        [Description("批发订单主表  pda_pr_get_sales_order_master")]
        Stream GetCotSalesOrderOriMasterList(CotSalesOrderOriMasterRequest req);

        /// <summary>
        /// 盘点批次表 pda_pr_get_check_init
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctCheckInitList")]
        [Description("盘点批次表 pda_pr_get_check_init")]
        Stream GetIctCheckInitList(IctCheckInitRequest req); 

        /// <summary>
        /// 配送订单主表 pda_pr_get_delivery_master
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctDeliveryMasterList")]
        [Description("配送订单主表 pda_pr_get_delivery_master")]
        Stream GetIctDeliveryMasterList(IctDeliveryMasterRequest req);

        /// <summary>
        /// 配送订单明细表 pda_pr_get_delivery_detail
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctDeliveryDetailList")]
        [Description("配送订单明细表 pda_pr_get_delivery_detail")]
        Stream GetIctDeliveryDetailList(IctDeliveryDetailRequest req);

        /// <summary>
        /// 调拨单明细表 pda_pr_get_transfer_out_detail
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctTransferOutOriDetailList")]
        [Description("调拨单明细表 pda_pr_get_transfer_out_detail")]
        Stream GetIctTransferOutOriDetailList(IctTransferOutOriDetailRequest req);

        /// <summary>
        /// 调拨单主表	pda_pr_get_transfer_out_master
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctTransferOutOriMasterList")]
        [Description("调拨单主表 pda_pr_get_transfer_out_master")]
        Stream GetIctTransferOutOriMasterList(IctTransferOutOriMasterRequest req);

        /// <summary>
        /// 批发特价信息表 pda_pr_get_spec_price
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetPostSpecPriceList")]
        [Description("批发特价信息表 pda_pr_get_spec_price")]
        Stream GetPostSpecPriceList(PostSpecPriceRequest req);

        /// <summary>
        /// 操作员表 pda_pr_get_operator
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSatOperatorList")]
        [Description("操作员表 pda_pr_get_operator")]
        Stream GetSatOperatorList(SatOperatorRequest req);

        /// <summary>
        /// GetSatOperator
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSatOperator")]
        [Description("操作员表 GetSatOperator")]
        Stream GetSatOperator(SatOperatorRequest1 req);


        /// <summary>
        ///权限表 pda_pr_get_oper_grant
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSatOperGrantList")]
        [Description("权限表 pda_pr_get_oper_grant")]
        Stream GetSatOperGrantList(SatOperGrantRequest req);

        /// <summary>
        /// 系统信息表 pda_pr_get_system
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSystSystemList")]
        [Description("系统信息表 pda_pr_get_system")]
        Stream GetSystSystemList(SystSystemRequest req);

        /// <summary>
        /// 客户信息上传 pda_pr_insert_client_info
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "ClientInfoUpload")]
        [Description("客户信息上传 pda_pr_insert_client_info")]
        Stream ClientInfoUpload(BitClientInfo_InsertRequest req);
        /// <summary>
        /// 入库单据上传 pda_pr_insert_receiving_note
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctReceivingNoteUpload")]
        [Description("入库单据上传 pda_pr_insert_receiving_note")]
        Stream IctReceivingNoteUpload(IctReceivingNoteRequest req);

        /// <summary>
        /// 商品库存查询pda_pr_get_item_stock 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemStockList")]
        [Description("商品库存查询 pda_pr_get_item_stock ")]
        Stream GetItemStockList(ItemStockRequest req);

        /// <summary>
        /// 入库单原单主表   pda_pr_get_receiving_note_master  
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctReceivingNoteMasterOriList")]
        [Description("入库单原单主表   pda_pr_get_receiving_note_master  ")]
        Stream GetIctReceivingNoteMasterOriList(IctReceivingNoteMasterOriRequest req);

        /// <summary>
        ///  入库单原单表明细  pda_pr_get_receiving_note_detail  
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetIctReceivingNoteDetailOriList")]
        [Description(" 入库单原单表明细  pda_pr_get_receiving_note_detail  ")]
        Stream GetIctReceivingNoteDetailOriList(IctReceivingNoteDetailOriRequest req);

        /// <summary>
        /// 采购退货单据上传 pda_pr_insert_cancel_order
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctCancelOrderUpload")]
        [Description("采购退货单据上传 pda_pr_insert_cancel_order")]
        Stream IctCancelOrderUpload(IctCancelOrderRequest req);

        /// <summary>
        /// 价签打印单据上传(单个单据实时在线的方式 pda_pr_insert_print_code)
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctPrintCodeUpload")]
        [Description("价签打印单据上传(单个单据实时在线的方式 pda_pr_insert_print_code)")]
        Stream IctPrintCodeUpload(IctPrintCodeRequest req);

        /// <summary>
        /// 会员价/零售特价查询	pda_pr_get_itemvip_spec_price  
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemvipSpecPriceList")]
        [Description("会员价/零售特价查询\tpda_pr_get_itemvip_spec_price  \r\n\r\n                     ")]
        Stream GetItemvipSpecPriceList(ItemvipSpecPriceRequest req);

        /// <summary>
        /// Pda序列号信息表 pda_pr_get_pda_info
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetPdaInfoList")]
        [Description("Pda序列号信息表 pda_pr_get_pda_info")]
        Stream GetPdaInfoList(PdaInfoRequest req);

        /// <summary>
        /// Pda序列号信息表 pda_pr_get_pda_info（非御商）
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetPdaInfoList2")]
        [Description("Pda序列号信息表 pda_pr_get_pda_info(非御商)")]
        Stream GetPdaInfoList2(PdaInfoRequest2 req);
        

        /// <summary>
        /// 快速盘点上传[pda_pr_insert_fast_stocktaking]
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctFastStocktakingUpload")]
        [Description("快速盘点上传[pda_pr_insert_fast_stocktaking]")]
        Stream IctFastStocktakingUpload(IctFastStocktakingRequest req);

        /// <summary>
        /// 盘点单据上传 pda_pr_insert_stocktaking
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctStocktakingUpload")]
        [Description("盘点单据上传 pda_pr_insert_stocktaking")]
        Stream IctStocktakingUpload(IctStocktakingRequest req);




        /// <summary>
        /// 批发销售单据上传(单个单据实时在线的方式)ok[pda_pr_insert_ticket]
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SmtSalesTicketUpload")]
        [Description("批发销售单据上传(单个单据实时在线的方式)ok[pda_pr_insert_ticket]")]
        Stream SmtSalesTicketUpload(SmtSalesTicketRequest req);

        /// <summary>
        /// 批发订单上传(单个单据实时在线的方式)ok   [pda_pr_insert_ticket_order]
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SmtSalesTicketWholesaleUpload")]
        [Description("批发订单上传(单个单据实时在线的方式)ok   [pda_pr_insert_ticket_order]")]
        Stream SmtSalesTicketWholesaleUpload(SmtSalesWholeSalesOrderTicketRequest req);

        /// <summary>
        /// 调拨单据上传(单个单据实时在线的方式)ok [pda_pr_insert_transfer_out]
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctTransferOutUpload")]
        [Description("调拨单据上传(单个单据实时在线的方式)ok [pda_pr_insert_transfer_out]")]
        Stream IctTransferOutUpload(IctTransferOutRequest req);


        /// <summary>
        /// 调拨转入单据上传(单个单据实时在线的方式)ok [pda_pr_insert_transfer_in]
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "IctTransferInUpload")]
        [Description("调拨转入单据上传(单个单据实时在线的方式)ok [pda_pr_insert_transfer_in]")]
        Stream IctTransferInUpload(IctTransferInRequest req);

        /// <summary>
        /// 要货申请上传pda_pr_insert_request
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CotTransferRequestAddUpload")]
        [Description("要货申请上传 pda_pr_insert_request")]
        Stream CotTransferRequestAddUpload(CotTransferRequestAddRequest req);

        /// <summary>
        ///批发销售原单明细表 pda_pr_get_ticket_ori_detail 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSmtSalesTicketOriDetailList")]
        [Description("批发销售原单明细表 pda_pr_get_ticket_ori_detail ")]
        Stream GetSmtSalesTicketOriDetailList(SmtSalesTicketOriDetailRequest req);


        /// <summary>
        ///批发销售原单主表 pda_pr_get_ticket_ori_master 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetSmtSalesTicketOriMasterList")]
        [Description("批发销售原单主表 pda_pr_get_ticket_ori_master ")]
        Stream GetSmtSalesTicketOriMasterList(SmtSalesTicketOriMasterRequest req);


        /// <summary>
        ///批发销售退货单据上传 pda_pr_insert_ticket_ori_cancel 
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CanceltSalesTicketUpload")]
        [Description("批发销售退货单据上传 pda_pr_insert_ticket_ori_cancel ")]
        Stream CanceltSalesTicketUpload(CanceltSalesTicketRequest req);



        #region  IPosAndroidControllGrpService

        #region 天天饮食
         

        /// <summary>
        /// 获取SQL Server 时间
        /// </summary> 
        [OperationContract]
        [Description("获取SQL Server 时间")]
        [WebGet(UriTemplate = "GetSqlServerTime")]
        Stream GetSqlServerTime(); 

        #endregion

        #region 增加bi下载复核表

        /// <summary>
        /// 复核订单明细表 复核订单明细下载 
        /// </summary>
        [OperationContract]
        [Description("复核订单明细表 复核明细表数据下载  pda_pr_ds_sheet_list")]
        [WebInvoke(UriTemplate = "GetBitFhDetailList")]
        Stream GetBitFhDetailList(BitFhDetailRequest req);

        /// <summary>
        /// 复核订单主表 复核订单主表下载  
        /// </summary>
        [OperationContract]
        [Description("复核订单主表 复核主表数据下载  pda_pr_ds_sheet_item")]
        [WebInvoke(UriTemplate = "GetBitFhMasterList")]
        Stream GetBitFhMasterList(BitFhMasterRequest req);

        /// <summary>
        /// 配送收货单据上传 
        /// </summary>
        [OperationContract]
        [Description("配送收货单据上传ok  pda_pr_insert_receiving")]
        [WebInvoke(UriTemplate = "IctDeliveryReceivingUpload")]
        Stream IctDeliveryReceivingUpload(IctDeliveryReceivingRequest req);
        #endregion

        #region 增加下载机器码GetMachineCode 
        /// <summary>
        /// 获取机器码  GetMachineCode：产品： 天天饮食V8:  0,
        ///御商V8:9, 御商V9,2，专卖V10:13 ，  专卖V11:3，
        ///智赢V8:10   ，智赢V9:5,  超鲜V9:6     ,,启谋:16  
        /// </summary>
        [OperationContract]
        [Description("获取机器码  GetMachineCode：产品： 天天饮食V8:  0,御商V8:9,御商V9,2,专卖V10:13,专卖V11:3,智赢V8:10,智赢V9:5,超鲜V9:6,启谋:16  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetMachineCode")]
        Stream GetMachineCode(DeviceInfoRequest req);
        #endregion

        #region 增加BI下载：要货单 

        /// <summary>
        /// 要货单主表下载  pda_pr_get_transfer_request_master
        /// </summary>
        [OperationContract]
        [Description("要货单主表下载  pda_pr_get_transfer_request_master")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotTransferMasterList")]
        Stream GetCotTransferMasterList(CotTransferRequestMasterRequest req);

        /// <summary>
        /// 要货单明细表下载  pda_pr_get_transfer_request_detail
        /// </summary>
        [OperationContract]
        [Description("要货单明细表下载  pda_pr_get_transfer_request_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCotTransferDetailList")]
        Stream GetCotTransferDetailList(CotTransferRequestDetailRequest req);


        #endregion

        #region 常用信息一起下载 GetAllItemInfoList

        /// <summary>
        /// 'item' 商品信息表 , 'barcode':一品多码, 'unit':一品多包装  ,'sup': 一品多商表,'price':商品门店价格表 
        /// </summary>
        [OperationContract]
        [Description("'item' 商品信息表 , 'barcode':一品多码, 'unit':一品多包装 ,'sup': 一品多商表,'price':商品门店价格表")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAllItemInfoList")]
        Stream GetAllItemInfoList(ItemInfoRequest req);


        #endregion

        #region 获取凭证GetAccessToken/解绑 Unbind
        /// <summary>
        /// 获取调用接口凭证accesstoken producttype：1 复核，普通PDA业务 2
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetAccessToken")]
        [Description("获取调用接口凭证accesstoken producttype：1 复核，普通PDA业务 2")]
        Stream GetAccessToken(ApiAccessTokenRequest req);

        /// <summary>
        /// 解绑 ，producttype：1 复核，普通PDA业务 2。
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Unbind")]
        [Description("解绑 ，producttype：1 复核，普通PDA业务 2。")]
        Stream Unbind(UnbindRequest req);
        #endregion

        #region 获取授权用户账号列表GetAppUserList
        /// <summary>
        /// 获取授权用户列表 producttype：1 复核，普通PDA业务 2
        /// </summary> 
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetAppUserList")]
        [Description("获取授权用户列表 producttype：1 复核，普通PDA业务 2")]
        Stream GetAppUserList(AppUserRequest req);

        #endregion

        #region 自助购  //新的PDA


        /// <summary>
        /// 自助购物验货  
        /// </summary>
        [OperationContract]
        [Description("自助购物验货 ss_pr_pick_sale_master ss_pr_pick_sale_detail ss_pr_pick_pay_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSsPrPickSale")]
        Stream GetSsPrPickSale(SsPrPickSaleRequest req);

        /// <summary>
        /// 自助购物 
        /// </summary>
        [OperationContract]
        [Description("自助购物或零售开单对接过程 扫描商品条码，返回商品详细数据(不支持生鲜码，即13位金额码等) ss_pr_get_item_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemDetail")]
        Stream GetItemDetail(SsPrGetItemDetailRequest req);

        /// <summary>
        /// 零售开单对接过程	根据录入的会员信息（卡号、手机号码、身份号）返回对应的会员信息 
        /// </summary>
        [OperationContract]
        [Description("零售开单对接过程 根据录入的会员信息（卡号、手机号码、身份号）返回对应的会员信息 ss_pr_get_vip_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipDetail")]
        Stream GetVipDetail(SsPrGetVipDetailRequest req);


        /// <summary>
        /// 对接有数刷脸
        /// </summary>
        [OperationContract]
        [Description("对接有数刷脸")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiGetVipDetailByOpenId")]
        Stream ZhongTaiGetVipDetailByOpenId(SsPrGetVipDetailRequest req);

        /// <summary>
        /// 查询有数会员设置信息
        /// </summary>
        [OperationContract]
        [Description("查询有数会员设置信息")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiGetCardExVo")]
        Stream ZhongTaiGetCardExVo(SsPrGetVipDetailRequest req);

        /// <summary>
        /// 零售开单对接过程	收银员信息获取接口 
        /// </summary>
        [OperationContract]
        [Description("零售开单对接过程 收银员信息获取接口 ss_pr_get_cashier")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCashier")]
        Stream GetCashier(SsPrGetCashierRequest req);
        /// <summary>
        /// 零售开单对接过程	POS机器号自动注册接口 
        /// </summary>
        [OperationContract]
        [Description("零售开单对接过程 POS机器号自动注册接口 ss_pr_regedit_cash")]
        [WebInvoke(Method = "POST", UriTemplate = "RegeditCash")]
        Stream RegeditCash(SsPrRegeditCashRequest req);

        /// <summary>
        ///云商获取享钱支付参数
        /// </summary>
        [OperationContract]
        [Description("云商获取享钱支付参数")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPayAccount")]
        Stream GetPayAccount(PayAccountRequest req);

        /// <summary>
        ///自助购物对接过程	获取线下收银员档案列表
        /// </summary>
        [OperationContract]
        [Description("自助购物对接过程 获取线下收银员档案列表 ss_pr_get_cashierlist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCashierList")]
        Stream GetCashierList(SsPrGetCashierListRequest req);


        #region 扫码购
        /// <summary>
        /// 扫码购	获取商品信息 
        /// </summary>
        [OperationContract]
        [Description("扫码购 获取商品信息 ss_pr_get_item_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemInfos")]
        Stream GetItemInfos(SsPrGetItemDetailRequest req);


        /// <summary>
        /// 扫码购 批量  获取商品信息 list
        /// </summary>
        [OperationContract]
        [Description("扫码购 获取商品信息 ss_pr_get_item_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemList")]
        Stream GetItemList(List<SsPrGetItemDetailRequest> req); 

        #endregion

        /// <summary>
        /// 上传商品信息	 ss_pr_insert_pos_sale_re  ,（传过来的salesmaster 中的cash_no，cashier_no 使用的是后台助手设置的值，android不需要关注 ）
        /// </summary>
        [OperationContract]
        [Description("上传商品信息 ss_pr_insert_pos_sale_re  ,（传过来的salesmaster 中的cash_no，cashier_no 使用的是后台助手设置的值，android不需要关注 ）")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertRetail")]
        System.IO.Stream InsertRetail(PosTSalessRequest req);

        /// <summary>
        /// 上传商品信息	返回价格ss_pr_get_item_detail_pre
        /// </summary>
        [OperationContract]
        [Description("上传商品信息返回价格 ss_pr_get_item_detail_pre")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemDetailPre")]
        Stream GetItemDetailPre(SsPrGetItemDetailPreRequest req);


        /// <summary>
        /// 获取线下收银机档案列表ss_pr_get_cashlist
        /// </summary>
        [OperationContract]
        [Description("获取线下收银机档案列表 ss_pr_get_cashlist")]
        [WebInvoke(Method = "POST", UriTemplate = "SsPrGetCashlist")]
        System.IO.Stream SsPrGetCashlist(SsPrGetCashlistRequest req);



        /// <summary>
        /// 更新单据复核状态	 ss_pr_refresh_recheck_status
        /// </summary>
        [OperationContract]
        [Description("更新单据复核状态 ss_pr_refresh_recheck_status")]
        [WebInvoke(Method = "POST", UriTemplate = "SsPrRefreshRecheckStatus")]
        System.IO.Stream SsPrRefreshRecheckStatus(SsPrRefreshRecheckStatusRequest req);


        /// <summary>
        /// 根据商品信息返回范围内的商品信息	 pda_pr_get_item_info_ext
        /// </summary>
        [OperationContract]
        [Description("根据商品信息返回范围内的商品信息  pda_pr_get_item_info_ext")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemListByItemNo")]
        Stream GetItemListByItemNo(BitItemInfoRequest3 req);


        /// <summary>
        /// 返回当前商品总数量	 pda_pr_get_item_info_cnt
        /// </summary>
        [OperationContract]
        [Description("返回当前商品总数量 pda_pr_get_item_info_cnt")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemCount")]
        Stream GetItemCount(BitItemInfoRequest4 req);

        /// <summary>
        /// 返回价格行数 pda_pr_get_warehouse_item_price_cnt
        /// </summary>
        [OperationContract]
        [Description("返回价格行数 pda_pr_get_warehouse_item_price_cnt")]
        [WebInvoke(Method = "POST", UriTemplate = "GetWarehouseItemPriceCount")]
        Stream GetWarehouseItemPriceCount(WarehouseItemPriceCountRequest req);

        /// <summary>
        /// 根据返回的商品信息返回对应的价格	 pda_pr_get_warehouse_item_price_ext
        /// </summary>
        [OperationContract]
        [Description("根据返回的商品信息返回对应的价格 pda_pr_get_warehouse_item_price_ext")]
        [WebInvoke(Method = "POST", UriTemplate = "GetWarehouseItemPrice")]
        Stream GetWarehouseItemPrice(WarehouseItemPriceRequest req);

        /// <summary>
        /// 根据返回的商品信息返回对应的供货资格	 pda_pr_get_item_sup_ext
        /// </summary>
        [OperationContract]
        [Description("根据返回的商品信息返回对应的供货资格 pda_pr_get_item_sup_ext")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSup")]
        Stream GetItemSup(ItemSupRequest req);

        /// <summary>
        /// 返回供货资格总数量	 pda_pr_get_item_sup_cnt
        /// </summary>
        [OperationContract]
        [Description("返回供货资格总数量 pda_pr_get_item_sup_cnt")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSupCount")]
        Stream GetItemSupCount(ItemSupCountRequest req);

        #region 根据G看盘添加

        /// <summary>
        /// 自助购：零售开单对接过程	根据录入的会员信息（卡号、手机号码、身份号）返回对应的会员信息 
        /// </summary>
        [OperationContract]
        [Description("自助购：零售开单对接过程 根据录入的会员信息（卡号、手机号码、身份号）返回对应的会员信息 ss_pr_get_vip_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipDetailSelfBuy")]
        Stream GetVipDetailSelfBuy(SsPrGetVipDetailRequest req);

        /// <summary>
        /// 自助购：自助购物或零售开单对接过程 扫描商品条码，返回商品详细数据(不支持生鲜码，即13位金额码等)  
        /// </summary>
        [OperationContract]
        [Description("自助购：自助购物或零售开单对接过程 扫描商品条码，返回商品详细数据(不支持生鲜码，即13位金额码等) ss_pr_get_item_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemDetailSelfBuy")]
        Stream GetItemDetailSelfBuy(SsPrGetItemDetailRequest req);

        /// <summary>
        /// 自助购：上传商品信息	 ss_pr_insert_pos_sale_re  ,（传过来的salesmaster 中的cash_no，cashier_no 使用的是后台助手设置的值，android不需要关注 ）
        /// </summary>
        [OperationContract]
        [Description("自助购：上传商品信息 ss_pr_insert_pos_sale_re  ,（传过来的salesmaster 中的cash_no，cashier_no 使用的是后台助手设置的值，android不需要关注 ）")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertRetailSelfBuy")]
        System.IO.Stream InsertRetailSelfBuy(PosTSalessRequest req);

        /// <summary>
        /// 自助购：零售开单对接过程	POS机器号自动注册接口	 
        /// </summary>
        [OperationContract]
        [Description("自助购：零售开单对接过程 POS机器号自动注册接口 ss_pr_regedit_cash")]
        [WebInvoke(Method = "POST", UriTemplate = "RegeditCashSelfBuy")]
        Stream RegeditCashSelfBuy(SsPrRegeditCashRequest req);

        /// <summary>
        /// 返回当前助手有多少个配置信息	 
        /// </summary>
        [OperationContract]
        [Description("返回当前助手有多少个配置信息")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCurrMiddlewareChannels")]
        Stream GetCurrMiddlewareChannels(PDAServiceRequest req);

        /// <summary>
        /// 自助购：获取机器码  GetMachineCode：产品： 天天饮食V8:  0,
        ///御商V8:9, 御商V9,2，专卖V10:13 ，  专卖V11:3，
        ///智赢V8:10   ，智赢V9:5,  超鲜V9:6     ,,启谋:16  
        /// </summary>
        [OperationContract]
        [Description("自助购：获取机器码  GetMachineCode：产品： 天天饮食V8:  0,御商V8:9,御商V9,2,专卖V10:13,专卖V11:3,智赢V8:10,智赢V9:5,超鲜V9:6,启谋:16  ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetMachineCodeSelfBuy")]
        Stream GetMachineCodeSelfBuy(DeviceInfoRequest req);

        /// <summary>
        /// 自助购：机构信息表 pda_pr_get_branch_info
        /// </summary>
        [OperationContract]
        [Description("自助购：机构信息表 pda_pr_get_branch_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBitBranchInfoListSelfBuy")]
        Stream GetBitBranchInfoListSelfBuy(BitBranchInfoRequest req);

        /// <summary>
        /// 自助购：获取支付账号信息
        /// </summary>
        [OperationContract]
        [Description("自助购：获取支付账号信息")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPayAccountSelfBuy")]
        Stream GetPayAccountSelfBuy(PayAccountRequest req);

        /// <summary>
        /// 自助购：分页获取购物袋  KMCommunity_pr_get_bagsiteminfo
        /// </summary>
        [OperationContract]
        [Description("自助购：分页获取购物袋  KMCommunity_pr_get_bagsiteminfo")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBagsiteminfo")]
        Stream GetBagsiteminfo(KMCommunityTBagsiteminfoRequest req);

        /// <summary>
        /// 自助购：分页获取配置信息  KMCommunity_pr_get_SysConfigById
        /// </summary>
        [OperationContract]
        [Description("自助购：分页获取配置信息  KMCommunity_pr_get_SysConfigById。Id：[ ClientPass：密码，PosCode 收银号：SectorCode：扇区号，ZzgIsOpen：是否开启购物袋]")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSysConfigById")]
        Stream GetSysConfigById(KMCommunityTSysConfigRequest req);

        /// <summary>
        /// 扫码购： 
        /// </summary>
        [OperationContract]
        [Description("扫码购： ss_pr_new_vip ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetNewVip")]
        Stream GetNewVip(SsPrNewVipRequest req); 

        /// <summary>
        /// 扫码购：ss_pr_get_viptype_list
        /// </summary>
        [OperationContract]
        [Description("扫码购：ss_pr_get_viptype_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipTypeList")]
        Stream GetVipTypeList(SsPrGetVipTypeListRequest req);



        /// <summary>
        /// 自助购和扫码购检验android，app 与助手的版本对应关系 producttype：1复核业务,2店务通业务，3自助购业务；currversion：当前android app版本
        /// </summary>
        [OperationContract]
        [Description("检验android，app 与助手的版本对应关系 producttype：1复核业务,2店务通业务，3自助购业务；currversion：当前android app版本")]
        [WebInvoke(Method = "POST", UriTemplate = "GetAppVersionStatus")]
        Stream GetAppVersionStatus(AppVersionStatusRequest req);

        /// <summary>
        /// 退出时设备离线，Android app点击退出时调用此接口，userno：用户名（例如：9001）， producttype：1复核业务,2店务通业务，3自助购业务；
        /// </summary>
        [OperationContract]
        [Description("退出时设备离线，Android app点击退出时调用此接口，userno：用户名（例如：9001）， producttype：1复核业务,2店务通业务，3自助购业务；")]
        [WebInvoke(Method = "POST", UriTemplate = "UserOffline")]
        Stream UserOffline(UserLoginStatusRequest req);



        /// <summary>
        /// 获取某个商家所有在线用户和设备，  producttype：1复核业务,2店务通业务，3自助购业务；
        /// </summary>
        [OperationContract]
        [Description("获取某个商家所有在线用户和设备，  producttype：1复核业务,2店务通业务，3自助购业务；")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOnlineUserList")]
        Stream GetOnlineUserList(UserOnlineStatusRequest1 req);

        /// <summary>
        /// 登录时强制设备离线，Android app点击退出时调用此接口，userno：用户名（例如：9001）， producttype：1复核业务,2店务通业务，3自助购业务；
        /// </summary>
        [OperationContract]
        [Description("登录时强制设备离线，Android app点击退出时调用此接口，userno：用户名（例如：9001）， producttype：1复核业务,2店务通业务，3自助购业务；")]
        [WebInvoke(Method = "POST", UriTemplate = "ForceUserOffline")]
        Stream ForceUserOffline(ApiAccessTokenRequest req);


        #endregion


        #region 小程序统一接口
        /// <summary>
        /// 扫码购，自助购，零售开单 线下真实下单， ss_pr_insert_pos_sale_re
        /// </summary>
        [OperationContract]
        [Description("扫码购，自助购，零售开单 线下真实下单， ss_pr_insert_pos_sale_re")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOrderInfoAndPayInfo")]
        System.IO.Stream GetOrderInfoAndPayInfo(MiniProgramRequest req);


        /// <summary>
        /// 获取PDA WCF服务的IP和端口
        /// </summary>
        [OperationContract]
        [Description("获取PDA wcf服务的ip和端口")]        
        [WebInvoke(Method = "POST", UriTemplate = "GetPDAServiceIPAndPort")]
        Stream GetPDAServiceIPAndPort(PDAServiceRequest req);
        /// <summary>
        /// 获取PDA WCF服务的IP和端口
        /// </summary>
        [OperationContract]
        [Description("获取PDA wcf服务的ip和端口")]        
        [WebInvoke(Method = "POST", UriTemplate = "GetPDAServiceIPAndPort2")]
        Stream GetPDAServiceIPAndPort2(PDAServiceRequest req);

        /// <summary>
        /// 自助购：获取机CustId、BranchNo、ProductCodeForPDA、享钱主门店编码:MchId、posId 
        /// </summary>
        [OperationContract]
        [Description("自助购：获取机CustId、BranchNo、ProductCodeForPDA、享钱主门店编码:MchId、posId ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSelfBuyBasicNecessaryInfo")]
        Stream GetSelfBuyBasicNecessaryInfo(SelfBuyBasicNecessaryInfoRequest req);
        #endregion

        #region 别的

        /// <summary>
        /// 店务通App	便利店专用	调拨申请单主表：pda_pr_get_transferrequest_master
        /// </summary>
        [OperationContract]
        [Description("店务通App 禾悦 便利店专用 调拨申请单主表：pda_pr_get_transferrequest_master")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferRequestMasterList")]
        System.IO.Stream GetTransferRequestMasterList(TransferRequestMasterRequest req);

        /// <summary>
        /// 店务通App	便利店专用	调拨申请单明细表：pda_pr_get_transferrequest_detail
        /// </summary>
        [OperationContract]
        [Description("店务通App 禾悦 便利店专用 调拨申请单明细表：pda_pr_get_transferrequest_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTransferRequestDetailList")]
        System.IO.Stream GetTransferRequestDetailList(TransferRequestDetailRequest req);
        /// <summary>
        /// 店务通App	便利店专用	调拨申请单上传：pda_pr_insert_transferrequest
        /// </summary>
        [OperationContract]
        [Description("店务通App 禾悦 便利店专用 调拨申请单上传：pda_pr_insert_transferrequest")]
        [WebInvoke(Method = "POST", UriTemplate = "TransferRequestUpload")]
        Stream TransferRequestUpload(TransferRequestRequest req);

        /// <summary>
        /// 店务通App	便利店专用	要货申请单 主表：pda_pr_get_transfer_request_master
        /// </summary>
        [OperationContract]
        [Description("店务通App 禾悦 便利店专用 要货申请单 主表：pda_pr_get_transfer_request_master")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBegGoodsFormMasterList")]
        Stream GetBegGoodsFormMasterList(BegGoodsFormRequest req);

        /// <summary>
        /// 店务通App	便利店专用	要货申请单 明细表：pda_pr_get_transfer_request_detail
        /// </summary>
        [OperationContract]
        [Description("店务通App 禾悦 便利店专用 要货申请单 明细表：pda_pr_get_transfer_request_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBegGoodsFormDetailList")]
        Stream GetBegGoodsFormDetailList(BegGoodsFormRequest req);

        /// <summary>
        /// 自助购	获取打印小票设置
        /// </summary>
        [OperationContract]
        [Description("自助购：获取打印小票设置")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintSettingSelfBuy")]
        Stream GetPrintSettingSelfBuy(PrintTmpSettingRequest req);

        /// <summary>
        /// 扫码购	获取打印小票设置
        /// </summary>
        [OperationContract]
        [Description("扫码购：获取打印小票设置")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintSettingScanQRBuy")]
        Stream GetPrintSettingScanQRBuy(PrintTmpSettingRequest req);

        /// <summary>
        /// 零售开单	获取打印小票设置
        /// </summary>
        [OperationContract]
        [Description("零售开单：获取打印小票设置")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPrintSettingLingShouKaiDan")]
        Stream GetPrintSettingLingShouKaiDan(PrintTmpSettingRequest req);


        /// <summary>
        /// 自助购物验货2  后端接口先加字段  ss_pr_pick_sale_master ss_pr_pick_sale_detail ss_pr_pick_pay_detail  
        /// </summary>
        [OperationContract]
        [Description("自助购物验货2 ss_pr_pick_sale_master ss_pr_pick_sale_detail ss_pr_pick_pay_detail ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSsPrPickSale2")]
        Stream GetSsPrPickSale2(SsPrPickSaleRequest req);

        /// <summary>
        /// 获取会员卡支付信息ss_pr_get_vip_pay_detail
        /// </summary>
        [OperationContract]
        [Description("获取会员卡支付信息 ss_pr_get_vip_pay_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipPayDetail")]
        Stream GetVipPayDetail(VipPayRequest req);

        /// <summary>
        /// 会员支付记录同步接口 ss_pr_insert_vip_cost
        /// </summary>
        [OperationContract]
        [Description("会员支付记录同步接口 ss_pr_insert_vip_cost")]
        [WebInvoke(Method = "POST", UriTemplate = "VipPayRecordSync")]
        Stream VipPayRecordSync(VipPayInfoRequest req);
                
        /// <summary>
        ///获取扇区和密码
        /// </summary>
        [OperationContract]
        [Description("获取扇区和密码")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSectorAndPwd")]
        Stream GetSectorAndPwd(SectorAndPwdRequest req);
        /// <summary>
        /// 获取可退商品列表
        /// </summary>
        [OperationContract]
        [Description("获取可退商品列表")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRefundGoodsLst")]
        Stream GetRefundGoodsLst(RefundGoodsRequest req);
        /// <summary>
        /// 自助购 修改会员openid
        /// </summary>
        [OperationContract]
        [Description("自助购 修改会员openid")]
        [WebInvoke(Method = "POST", UriTemplate = "SsPrUpdateVipOpenid")]
        Stream SsPrUpdateVipOpenid(SsPrUpdateVipOpenidRequest req);
        #endregion

        #region
        /// <summary>
        /// 自助购、扫码购、会员APP 等获取价格 ss_pr_get_item_info_promotion_single
        /// </summary>
        [OperationContract]
        [Description("获取商品价格包含优惠信息")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPromotion")]
        Stream GetPromotion(ItemPriceReq req);
        #endregion

        #region 自助购下单 
        /// <summary>
        /// 自助购，零售，会员APP 扣会员金额，写入会员卡支付流水 ss_pr_surplus_vip_balance_adjust
        /// </summary>
        [OperationContract]
        [Description("会员支付和写入支付流水")]
        [WebInvoke(Method = "POST", UriTemplate = "InserOrderAndCost")]
        Stream InserOrderAndCost(MaPrVipCostAndPayReq req);


        /// <summary>
        /// 自助购、扫码购、会员APP 商品价格查询.含促销信息 ss_pr_get_item_info_promotion_single3
        /// </summary>
        [OperationContract]
        [Description("获取商品价格包含优惠信息2")]
        [WebInvoke(Method = "POST", UriTemplate = "GetNewPromotion")]
        Stream GetNewPromotion(ItemPriceReq2 req);


        /// <summary>
        /// 自助购	上传商品信息2  ss_pr_insert_pos_sale_re2
        /// </summary>
        [OperationContract]
        [Description("会员支付和写入支付流水1")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertRetailSelfBuy1")]
        Stream InsertRetailSelfBuy1(PosTSalessFirstRequest req);


        /// <summary>
        /// 自助购	确认下单并支付 bp_8007
        /// </summary>
        [OperationContract]
        [Description("会员支付和写入支付流水2")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertRetailSelfBuy2")]
        Stream InsertRetailSelfBuy2(PosTSalessRequest req);

        /// <summary>
        /// 查询会员卡储值金额  KMCommunity_pr_get_surplus_vip_balance_single3
        /// </summary>
        [OperationContract]
        [Description("禾悦获取会员卡金额")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCardBalanch")]
        Stream GetCardBalanch(GetCardbalanchReq req);



        #endregion

        #region 20220902
        /// <summary>
        /// 预核销，获取优惠信息 
        /// </summary>
        [OperationContract]
        [Description("自助购：预核销，获取优惠信息")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiPreConsumeCoupon")]
        Stream ZhongTaiPreConsumeCoupon(PreConsumeCouponReqeust req);

        /// <summary>
        ///取消预核销  
        /// </summary>
        [OperationContract]
        [Description("自助购：取消预核销")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiCancelPreConsumeCoupon")]
        Stream ZhongTaiCancelPreConsumeCoupon(CancelPreConsumeCouponReqeust req);

        /// <summary>
        /// 餐饮小程序店务通 
        /// </summary>
        [OperationContract]
        [Description("餐饮小程序店务通")]
        [WebInvoke(Method = "POST", UriTemplate = "MiniProgramCloudOrder")]
        Stream MiniProgramCloudOrder(MPCloudOrderModel req);

        /// <summary>
        /// 餐饮小程序店务通 自助收银app调用erp的过程
        /// </summary>
        [OperationContract]
        [Description("自助收银app调用erp的过程")]
        [WebInvoke(Method = "POST", UriTemplate = "RunErpProcedureCommonFunc")]
        Stream RunErpProcedureCommonFunc(RunErpProcedureCommonFuncReq req);
        #endregion 
        #endregion
        #endregion
    }
}
