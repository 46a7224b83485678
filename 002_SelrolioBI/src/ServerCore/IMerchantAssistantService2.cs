using Selrolio.Model;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.Cyravan;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Selrolio.BI.ServerCore
{

    #region 接口服务定义

    /// <summary>
    /// 店务通，僵尸ERP服务
    /// </summary>
    [ServiceContract]
    public interface IMerchantAssistantService2
    {
        #region 店务通接口

        #region 采购订货

        /// <summary>
        /// 获取获取供应商信息：   ma_pr_get_sup_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取获取供应商信息：   ma_pr_get_sup_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSupList")]
        Stream GetSupList(GetSupInfoReq req);

        /// <summary>
        /// 获取获取供应商明细：   ma_pr_get_sup_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取获取供应商明细：   ma_pr_get_sup_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSupDetail")]
        Stream GetSupDetail(GetSupDetailReq req);

        /// <summary>
        /// 修改供应商信息：   ma_pr_update_sup_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("修改供应商信息：   ma_pr_update_sup_info")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateSupInfo")]
        Stream UpdateSupInfo(UpdateSupInfoReq req);

        /// <summary>
        /// 修改商品类别信息：   ma_pr_update_itemcls_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("修改商品类别信息：   ma_pr_update_itemcls_info")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateItemClsInfo")]
        Stream UpdateItemClsInfo(UpdateItemClsInfoReq req);

        /// <summary>
        /// 获取条码库信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取条码库信息：   http://barcode.example/Service1.svc/GetBarcodeInfo/barcode='+as_barcode+'/hashCode='+ls_md5")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBarcodeInfo")]
        Stream GetBarcodeInfo(GetBarcodeInfoReq req);

        /// <summary>
        /// 获取商品状态列表 ma_pr_get_item_status_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取商品状态列表 ma_pr_get_item_status_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemStatusList")]
        Stream GetItemStatusList(GetItemStatusReq req);

        /// <summary>
        /// 获取商品品牌列表  ma_pr_get_item_brand_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取商品品牌列表  ma_pr_get_item_brand_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemBrandList")]
        Stream GetItemBrandList(GetItemBrandReq req);

        /// <summary>
        /// 获取商品类别列表2 ma_pr_get_item_cls_list 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取商品类别列表2 ma_pr_get_item_cls_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemClsList2")]
        Stream GetItemClsList2(GetItemClsList2Req req);

        /// <summary>
        /// 新增或修改商品信息 ma_pr_update_item_info 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("新增或修改商品信息 ma_pr_update_item_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertOrUpdateItemInfo")]
        Stream InsertOrUpdateItemInfo(InsertOrUpdateItemInfoReq req);

        /// <summary>
        /// 商品档案保存里面的获取商品列表 ma_pr_get_item_lists 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("商品档案保存里面的获取商品列表 ma_pr_get_item_lists ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemList2")]
        Stream GetItemList2(GetItemList2Req req);

        /// <summary>
        /// 获取采购订货显示库存和日均销量 ma_pr_get_item_stock_info 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购订货显示库存和日均销量 ma_pr_get_item_stock_info ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemStockInfo")]
        Stream GetItemStockInfo(GetItemStockInfoReq req);
        #endregion

        #region 门店对账
        /// <summary>
        /// 获取操作员交班报表 ma_pr_get_oper_batchsum 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取操作员交班报表 ma_pr_get_oper_batchsum ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOperBatchSum")]
        Stream GetOperBatchSum(GetOperBatchSumReq req);

        /// <summary>
        /// 获取交班报表收银员  ma_pr_get_oper_batchsum_cashierlist 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取交班报表收银员  ma_pr_get_oper_batchsum_cashierlist ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetOperBatchsumCashierList")]
        Stream GetOperBatchsumCashierList(GetOperBatchsumCashierListReq req);

        /// <summary>
        /// 零售开单线下真实下单 ma_pr_insert_pos_sale_re 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("零售开单线下真实下单 ma_pr_insert_pos_sale_re ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPosSaleRe1")]
        Stream InsertPosSaleRe1(MaPrInsertPosSaleReReq req);

        /// <summary>
        /// 零售开单线下真实下单 ma_pr_insert_pos_sale_re 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("零售开单线下真实下单 ma_pr_insert_pos_sale_re ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPosSaleRe2")]
        Stream InsertPosSaleRe2(MaPrInsertPosSaleReReq req);
        #endregion

        #region 要货订货-加盟商订货
        /// <summary>
        /// 获取采购计划单列表 ma_pr_get_purchase_orderplan_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购计划单列表 ma_pr_get_purchase_orderplan_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPurchaseOrderPlanList")]
        Stream GetPurchaseOrderPlanList(GetPurchaseOrderPlanListReq req);

        /// <summary>
        /// 保存采购计划单 ma_pr_insert_purchase_orderplan
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存采购计划单 ma_pr_insert_purchase_orderplan")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPurchaseOrderPlan")]
        Stream InsertPurchaseOrderPlan(InsertPurchaseOrderPlanReq req);

        /// <summary>
        /// 获取采购计划单明细 ma_pr_get_purchase_orderplan_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购计划单明细 ma_pr_get_purchase_orderplan_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPurchaseOrderPlanInfo")]
        Stream GetPurchaseOrderPlanInfo(GetPurchaseOrderPlanInfoReq req);

        /// <summary>
        /// 采购计划单转单  ma_pr_insert_purchase_orderplan_transfer 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("采购计划单转单  ma_pr_insert_purchase_orderplan_transfer ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPurchaseOrderPlanTransfer")]
        Stream InsertPurchaseOrderPlanTransfer(InsertPurchaseOrderPlanTransferReq req);

        /// <summary>
        /// 获取要货汇总  ma_pr_get_request_itemsum
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取要货汇总  ma_pr_get_request_itemsum")]
        [WebInvoke(Method = "POST", UriTemplate = "GetRequestItemSum")]
        Stream GetRequestItemSum(GetRequestItemSumReq req);
        #endregion

        #region 配送订货
        /// <summary>
        /// 获取加盟商(店)信用额度   ma_pr_get_dcbranchitem_qty 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取加盟商(店)信用额度   ma_pr_get_dcbranchitem_qty ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDcBranchItemQty")]
        Stream GetDcBranchItemQty(GetDcBranchItemQtyReq req);

        /// <summary>
        /// 获取配送中心单个商品库存  ma_pr_get_leaguebranch_credit
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取配送中心单个商品库存  ma_pr_get_leaguebranch_credit")]
        [WebInvoke(Method = "POST", UriTemplate = "GetLeagueBranchCredit")]
        Stream GetLeagueBranchCredit(GetLeagueBranchCreditReq req);
        #endregion

        #region 会员
        /// <summary>
        /// 保存会员卡  ma_pr_insert_vip_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存会员卡  ma_pr_insert_vip_info")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertVipInfo")]
        Stream InsertVipInfo(InsertVipInfoReq req);

        /// <summary>
        /// 获取会员卡明细  ma_pr_get_vip_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取会员卡明细  ma_pr_get_vip_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipDetail")]
        Stream GetVipDetail(GetVipDetailReq req);

        /// <summary>
        /// 获取会员卡类型   ma_pr_get_vip_type
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取会员卡类型   ma_pr_get_vip_type")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipType")]
        Stream GetVipType(GetVipTypeReq req);

        /// <summary>
        /// 获取会员列表   ma_pr_get_vip_lists
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取会员列表   ma_pr_get_vip_lists")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipList")]
        Stream GetVipList(GetVipListReq req);

        #endregion

        #region 专柜
        /// <summary>
        /// 获取专柜列表   get_counter_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取专柜列表   get_counter_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCounterList")]
        Stream GetCounterList(GetCounterListReq req);

        /// <summary>
        /// 获取专柜明细   ma_pr_get_counter_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取专柜明细   ma_pr_get_counter_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCounterDetail")]
        Stream GetCounterDetail(GetCounterDetailReq req);

        /// <summary>
        /// 保存专柜信息   ma_pr_insert_counter_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存专柜信息   ma_pr_insert_counter_info")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertCounterInfo")]
        Stream InsertCounterInfo(InsertCounterInfoReq req);

        #endregion

        #region 其他接口

        /// <summary>
        /// 获取门店资料列表2  ma_pr_get_branch_list2
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取门店资料列表2  ma_pr_get_branch_list2")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchList2")]
        Stream GetBranchList2(MaPrGetBranchListReq2 req);

        /// <summary>
        /// 扫描商品条码，返回商品详细数据列表 ma_pr_get_pos_item_detail_list 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("扫描商品条码，返回商品详细数据列表 ma_pr_get_pos_item_detail_list ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPosItemDetailList")]
        Stream GetPosItemDetailList(MaPrGetPosItemDetailReq req);

        /// <summary>
        /// 获取一品多包装列表 ma_pr_get_item_unit_lists 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取一品多包装列表 ma_pr_get_item_unit_lists ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemUnitList2")]
        Stream GetItemUnitList2(GetItemUnitList2Req req);

        /// <summary>
        /// 获取一品多码接口 ma_pr_get_item_subno_lists 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取一品多码接口 ma_pr_get_item_subno_lists ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSubnoList")]
        Stream GetItemSubnoList(GetItemSubnoListReq req);

        /// <summary>
        /// 获取营业员列表 ma_pr_get_cler_lists 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取营业员列表 ma_pr_get_cler_lists ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetClerList")]
        Stream GetClerList(GetClerListReq req);

        /// <summary>
        /// 修改保存大包装 ma_pr_update_item_unit 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("修改保存大包装 ma_pr_update_item_unit ")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateItemUnit")]
        Stream UpdateItemUnit(UpdateItemUnitReq req);

        /// <summary>
        /// 获取商品信息 ma_pr_get_item_subno_lists  ma_pr_get_item_unit_lists ma_pr_get_item_info_2
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取商品信息 ma_pr_get_item_subno_lists  ma_pr_get_item_unit_lists ma_pr_get_item_info_2")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemInfo2")]
        Stream GetItemInfo2(GetItemInfo2Req req);


        /// <summary>
        /// 修改微平台订单状态   
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("修改微平台订单状态   ")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateWPTOrderStatus")]
        Stream UpdateWPTOrderStatus(UpdateWPTOrderStatusReq req);

        /// <summary>
        /// 查询微平台订单状态   
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("查询微平台订单状态   ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetWPTOrderDetailForApp")]
        Stream GetWPTOrderDetailForApp(GetOrderDetailForAppReq req);

        /// <summary>
        /// 享钱外卖接单ma_wm_pr_insert_flow
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("享钱外卖接单ma_wm_pr_insert_flow")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertGARNOREXOrder")]
        Stream InsertGARNOREXOrder(InsertGARNOREXOrderReq req);


        /// <summary>
        /// 享钱外卖退单ma_wm_Pr_set_orderstatuss,ma_wm_pr_insert_flow
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("享钱外卖退单ma_wm_Pr_set_orderstatuss,ma_wm_pr_insert_flow")]
        [WebInvoke(Method = "POST", UriTemplate = "RefundGARNOREXOrder")]
        Stream RefundGARNOREXOrder(InsertGARNOREXOrderReq req);

        /// <summary>
        /// 获取专柜列表  ma_pr_get_counter_item_lists 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取专柜列表  ma_pr_get_counter_item_lists ")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCounterItemList")]
        Stream GetCounterItemList(GetCounterItemListReq req);

        /// <summary>
        /// 获取专柜操作员权限  ma_pr_get_counter_grant
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取专柜操作员权限  ma_pr_get_counter_grant")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCounterGrant")]
        Stream GetCounterGrant(GetCounterGrantReq req);


        /// <summary>
        /// 获取领用单列表  ma_stock_get_UseBill_List
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取领用单列表  ma_stock_get_UseBill_List")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetUseBillList")]
        Stream StockGetUseBillList(StockGetUseBillListReq req);

        /// <summary>
        /// 获取领用单明细  ma_stock_get_UseBill_Info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取领用单明细  ma_stock_get_UseBill_Info")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetUseBillInfo")]
        Stream StockGetUseBillInfo(StockGetUseBillInfoReq req);

        /// <summary>
        /// 领用单保存接口  ma_stock_insert_UseBill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("领用单保存接口  ma_stock_insert_UseBill")]
        [WebInvoke(Method = "POST", UriTemplate = "StockInsertUseBill")]
        Stream StockInsertUseBill(StockInsertUseBillReq req);

        /// <summary>
        /// 获取报损单列表 ma_stock_get_ReportBadBill_List 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取报损单列表 ma_stock_get_ReportBadBill_List ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetReportBadBillList")]
        Stream StockGetReportBadBillList(StockGetReportBadBillListReq req);

        /// <summary>
        /// 获取报损单明细 ma_stock_get_ReportBadBill_Info 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取报损单明细 ma_stock_get_ReportBadBill_Info ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetReportBadBillInfo")]
        Stream StockGetReportBadBillInfo(StockGetReportBadBillInfoReq req);

        /// <summary>
        /// 保存报损单接口  ma_stock_insert_ReportBadBill 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存报损单接口  ma_stock_insert_ReportBadBill ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockInsertReportBadBill")]
        Stream StockInsertReportBadBill(StockInsertReportBadBillReq req);

        /// <summary>
        /// 获取库存调整列表 ma_stock_get_OtherBill_List 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取库存调整列表 ma_stock_get_OtherBill_List ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetOtherBillList")]
        Stream StockGetOtherBillList(StockGetOtherBillListReq req);

        /// <summary>
        /// 获取库存调整明细 ma_stock_get_OtherBill_Info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取库存调整明细 ma_stock_get_OtherBill_Info")]
        [WebInvoke(Method = "POST", UriTemplate = "StockGetOtherBillInfo")]
        Stream StockGetOtherBillInfo(StockGetOtherBillInfoReq req);

        /// <summary>
        /// 保存库存调整接口  ma_stock_insert_OtherBill 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存库存调整接口  ma_stock_insert_OtherBill ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockInsertOtherBill")]
        Stream StockInsertOtherBill(StockInsertOtherBillReq req);


        /// <summary>
        /// 库存审核接口  ma_stock_approve_Bill 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("库存审核接口  ma_stock_approve_Bill ")]
        [WebInvoke(Method = "POST", UriTemplate = "StockApproveBill")]
        Stream StockApproveBill(StockApproveBillReq req);


        /// <summary>
        /// 退款1
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("退款1")]
        [WebInvoke(Method = "POST", UriTemplate = "Refund1")]
        Stream Refund1(MaPrVipCostAndPayReq req);

        /// <summary>
        /// 退款2
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("退款2")]
        [WebInvoke(Method = "POST", UriTemplate = "Refund2")]
        Stream Refund2(MaPrVipCostAndPayReq req);

        /// <summary>
        /// 调整类型 ma_stock_sheet_brief_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("调整类型 ma_stock_sheet_brief_list")]
        [WebInvoke(Method = "POST", UriTemplate = "StockSheetBriefList")]
        Stream StockSheetBriefList(StockSheetBriefListReq req);


        /// <summary>
        /// 获取退货列表 ma_pos_get_returnBill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取退货列表 ma_pos_get_returnBill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReturnBill")]
        Stream GetReturnBill(GetReturnBillReq req);


        /// <summary>
        /// 获取小票明细 ma_pos_get_returnBill_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取小票明细 ma_pos_get_returnBill_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReturnBillDetail")]
        Stream GetReturnBillDetail(GetReturnBillDetailReq req);


        /// <summary>
        /// 用于批发销售单 付款的时候检测 单号的实际要付款金额  ma_pr_get_saleticket_pay
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("用于批发销售单 付款的时候检测 单号的实际要付款金额  ma_pr_get_saleticket_pay")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSaleTicketPay")]
        Stream GetSaleTicketPay(GetSaleTicketPayReq req);


        /// <summary>
        /// 批发销售付款1 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("批发销售付款1 ")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertSaleTicketPay1")]
        Stream InsertSaleTicketPay1(InsertSaleTicketPayReq req);

        /// <summary>
        /// 批发销售付款2  ma_pr_insert_saleticket_pay
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("批发销售付款2  ma_pr_insert_saleticket_pay")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertSaleTicketPay2")]
        Stream InsertSaleTicketPay2(InsertSaleTicketPayReq req);

        /// <summary>
        /// 一品多商下载  ma_pr_get_itemsup_list_new
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("一品多商下载  ma_pr_get_itemsup_list_new")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemSupListNew")]
        Stream GetItemSupListNew(GetItemSupListNewReq req);


        /// <summary>
        /// 获取时间戳New  ma_pr_get_down_stamp_new
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取时间戳New  ma_pr_get_down_stamp_new")]
        [WebInvoke(Method = "POST", UriTemplate = "GetDownStampNew")]
        Stream GetDownStampNew(GetDownStampNewReq req);

        /// <summary>
        /// 批发订单和销售单付款 报表  ma_pr_get_saleticket_paybill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("批发订单和销售单付款 报表  ma_pr_get_saleticket_paybill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetSaleTicketPayBill")]
        Stream GetSaleTicketPayBill(GetSaleTicketPayBillReq req);


        /// <summary>
        /// 获取生成采配清单  ma_pr_get_freashPrBill 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取生成采配清单  ma_pr_get_freashPrBill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBill")]
        Stream GetFreashPrBill(GetFreashPrBillReq req);


        /// <summary>
        /// 获取检测采配清单要货门店  ma_pr_get_freashPrBill_branch
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取检测采配清单要货门店  ma_pr_get_freashPrBill_branch")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillBranch")]
        Stream GetFreashPrBillBranch(GetFreashPrBillBranchReq req);


        /// <summary>
        /// 获取生鲜采配状态  ma_pr_get_freashPrBill_status
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取生鲜采配状态  ma_pr_get_freashPrBill_status")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillStatus")]
        Stream GetFreashPrBillStatus(GetFreashPrBillStatusReq req);

        /// <summary>
        /// 更新生鲜采配设置  ma_pr_update_system_pslist
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("更新生鲜采配设置  ma_pr_update_system_pslist")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateFreashPrBillSystemSet")]
        Stream UpdateFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req);


        /// <summary>
        /// 通用执行erp过程句方法  过程名通过参数传入
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("通用执行erp过程句方法  过程名通过参数传入")]
        [WebInvoke(Method = "POST", UriTemplate = "RunErpProcedureCommonFunc")]
        Stream RunErpProcedureCommonFunc(RunErpProcedureCommonFuncReq req);

        /// <summary>
        /// 小程序鉴权后，调用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("小程序鉴权后，调用")]
        [WebInvoke(Method = "POST", UriTemplate = "RunErpProcedureCommonFuncForMP")]
        Stream RunErpProcedureCommonFuncForMP(RunErpProcedureCommonFuncReq req);

        /// <summary>
        /// 获取配送中心仓库列表  ma_pr_get_freashPrBill_psbranch
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取配送中心仓库列表  ma_pr_get_freashPrBill_psbranch")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPsBranch")]
        Stream GetFreashPrBillPsBranch(GetFreashPrBillPsBranchReq req);

        /// <summary>
        /// 获取采购清单的采购明细数据  ma_pr_get_freashPrBill_prdetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购清单的采购明细数据  ma_pr_get_freashPrBill_prdetail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPrDetail")]
        Stream GetFreashPrBillPrDetail(GetFreashPrBillPrDetailReq req);


        /// <summary>
        /// 插入采购清单的采购明细数据  ma_pr_insert_freashPrBill_prdetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("插入采购清单的采购明细数据  ma_pr_insert_freashPrBill_prdetail")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFreashPrBillPrDetail")]
        Stream InsertFreashPrBillPrDetail(InsertFreashPrBillPrDetailReq req);


        /// <summary>
        /// 获取采购清单的收货明细数据  ma_pr_get_freashPrBill_pidetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购清单的收货明细数据  ma_pr_get_freashPrBill_pidetail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPiDetail")]
        Stream GetFreashPrBillPiDetail(GetFreashPrBillPiDetailReq req);

        /// <summary>
        /// 插入采购清单的收货明细数据  ma_pr_insert_freashPrBill_pidetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("插入采购清单的收货明细数据  ma_pr_insert_freashPrBill_pidetail")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFreashPrBillPiDetail")]
        Stream InsertFreashPrBillPiDetail(InsertFreashPrBillPiDetailReq req);


        /// <summary>
        /// 更新采购清单的收货明细  ma_pr_update_freashPrBill_branchdetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("更新采购清单的收货明细  ma_pr_update_freashPrBill_branchdetail")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateFreashPrBillBranchDetail")]
        Stream UpdateFreashPrBillBranchDetail(UpdateFreashPrBillBranchDetailReq req);


        /// <summary>
        /// 获取采购清单的配送明细  ma_pr_get_freashPrBill_psdetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购清单的配送明细  ma_pr_get_freashPrBill_psdetail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPsDetail")]
        Stream GetFreashPrBillPsDetail(GetFreashPrBillPsDetailReq req);

        /// <summary>
        /// 获取采购清单列表  ma_pr_get_freashPrBill_purchasebill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购清单列表  ma_pr_get_freashPrBill_purchasebill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPurchaseBill")]
        Stream GetFreashPrBillPurchaseBill(GetFreashPrBillPurchaseBillReq req);


        /// <summary>
        /// 获取采购订单详情列表  ma_pr_get_freashPrBill_purchaseorder
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购订单详情列表  ma_pr_get_freashPrBill_purchaseorder")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPurchaseOrder")]
        Stream GetFreashPrBillPurchaseOrder(GetFreashPrBillPurchaseOrderReq req);


        /// <summary>
        /// 获取采购入库、配送出库显示详情  ma_pr_get_freashPrBill_pipsorder
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采购入库、配送出库显示详情  ma_pr_get_freashPrBill_pipsorder")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPipsOrder")]
        Stream GetFreashPrBillPipsOrder(GetFreashPrBillPipsOrderReq req);

        /// <summary>
        /// 增加 生成采购单  ma_pr_insert_freashPrBill_pr
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("增加 生成采购单  ma_pr_insert_freashPrBill_pr")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFreashPrBillPr")]
        Stream InsertFreashPrBillPr(InsertFreashPrBillPrReq req);


        /// <summary>
        /// 增加生成入库单和配送单  ma_pr_insert_freashPrBill_pips
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("增加生成入库单和配送单  ma_pr_insert_freashPrBill_pips")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFreashPrBillPips")]
        Stream InsertFreashPrBillPips(InsertFreashPrBillPipsReq req);

        /// <summary>
        /// 生成生鲜采配报告  ma_pr_get_freashPrBill_cpreport
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("生成生鲜采配报告  ma_pr_get_freashPrBill_cpreport")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillCpReport")]
        Stream GetFreashPrBillCpReport(GetFreashPrBillCpReportReq req);

        /// <summary>
        /// 生鲜采配完成  ma_pr_update_freashPrBill_status
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("生鲜采配完成  ma_pr_update_freashPrBill_status")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateFreashPrBillStatus")]
        Stream UpdateFreashPrBillStatus(UpdateFreashPrBillStatusReq req);

        /// <summary>
        /// 生鲜采配报告查询列表  ma_pr_get_freashPrBill_cpreport_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("生鲜采配报告查询列表  ma_pr_get_freashPrBill_cpreport_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillCpReportList")]
        Stream GetFreashPrBillCpReportList(GetFreashPrBillCpReportListReq req);


        /// <summary>
        /// 获取单据信息  ma_pr_billshare
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取单据信息  ma_pr_billshare")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBillShare")]
        Stream GetBillShare(GetBillShareReq req);

        /// <summary>
        /// 获取采配报告单号  ma_pr_get_freashPrBill_cpreport_bill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取采配报告单号  ma_pr_get_freashPrBill_cpreport_bill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillCpReportBill")]
        Stream GetFreashPrBillCpReportBill(GetFreashPrBillCpReportBillReq req);

        /// <summary>
        /// 检测条码重复  ma_pr_check_itemsubno
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("检测条码重复  ma_pr_check_itemsubno")]
        [WebInvoke(Method = "POST", UriTemplate = "CheckItemSubno")]
        Stream CheckItemSubno(CheckItemSubnoReq req);

        /// <summary>
        /// 获取付款方式列表  ma_pr_get_payment_lists_pay
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取付款方式列表  ma_pr_get_payment_lists_pay")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPaymentListsPay")]
        Stream GetPaymentListsPay(GetPaymentListsPayReq req);

        /// <summary>
        /// 支付订单1
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("支付订单1")]
        [WebInvoke(Method = "POST", UriTemplate = "PayOrder1")]
        Stream PayOrder1(MaPrVipCostAndPayReq req);

        /// <summary>
        /// 支付订单2 ma_pr_insert_pos_sale_re
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("支付订单2 ma_pr_insert_pos_sale_re")]
        [WebInvoke(Method = "POST", UriTemplate = "PayOrder2")]
        Stream PayOrder2(MaPrVipCostAndPayReq req);

        /// <summary>
        /// 支付订单2 ma_pr_insert_pos_sale_re
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("支付订单2 ma_pr_insert_pos_sale_re")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFlowData")]
        Stream InsertFlowData(MaPrVipCostAndPayReq req);

        /// <summary>
        /// 支付订单3 ma_pr_insert_pos_sale_re
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("支付订单3 ma_pr_insert_pos_sale_re")]
        [WebInvoke(Method = "POST", UriTemplate = "PayOrder3")]
        Stream PayOrder3(MaPrInsertPosSaleReReq req);

        /// <summary>
        /// 批次盘点3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("批次盘点3")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertStocktaking3")]
        Stream InsertStocktaking3(MaPrInsertStocktakingReq req);

        /// <summary>
        /// 快速盘点3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("快速盘点3")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFastStocktaking3")]
        Stream InsertFastStocktaking3(MaPrInsertFastStocktakingReq req);


        /// <summary>
        /// 采配清单类别列表 ma_pr_get_freashPrBill_purchasebill_clslist
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("采配清单类别列表 ma_pr_get_freashPrBill_purchasebill_clslist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillPurchaseBillCls")]
        Stream GetFreashPrBillPurchaseBillCls(GetFreashPrBillPurchaseBillReq req);

        /// <summary>
        /// 获取经营模板 ma_pr_get_template_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取经营模板 ma_pr_get_template_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetTemplateList")]
        Stream GetTemplateList(BusinessTemplateReq req);

        /// <summary>
        /// 获取门店经营模板 ma_pr_get_branchtemplate_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取门店经营模板 ma_pr_get_branchtemplate_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchTemplateList")]
        Stream GetBranchTemplateList(BusinessTemplateReq req);

        /// <summary>
        /// 获取商品经营模板 ma_pr_get_itemtemplate_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取商品经营模板 ma_pr_get_itemtemplate_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetItemTemplateList")]
        Stream GetItemTemplateList(BusinessTemplateReq req);


        /// <summary>
        /// 保存门店分区 ma_pr_insert_brancharea
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存门店分区 ma_pr_insert_brancharea")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertBranchArea")]
        Stream InsertBranchArea(BranchInfoAreaReq req);

        /// <summary>
        /// 获取门店分区列表 ma_pr_get_brancharea_list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取门店分区列表 ma_pr_get_brancharea_list")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchAreaList")]
        Stream GetBranchAreaList(BranchInfoAreaReq req);

        /// <summary>
        /// 获取门店分区明细 ma_pr_get_brancharea_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取门店分区明细 ma_pr_get_brancharea_detail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetBranchAreaDetail")]
        Stream GetBranchAreaDetail(BranchInfoAreaReq req);



        /// <summary>
        /// 获取波次列表 ma_pr_get_freashPrBill_wavelist
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取波次列表 ma_pr_get_freashPrBill_wavelist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillWavelist")]
        Stream GetFreashPrBillWavelist(FreashPrBillWaveReq req);

        /// <summary>
        /// 获取波次明细 ma_pr_get_freashPrBill_wavedetail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取波次明细 ma_pr_get_freashPrBill_wavedetail")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillWaveDetail")]
        Stream GetFreashPrBillWaveDetail(FreashPrBillWaveReq req);

        /// <summary>
        /// 保存波次 ma_pr_insert_freashPrBill_wave
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存波次 ma_pr_insert_freashPrBill_wave")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertFreashPrBillWave")]
        Stream InsertFreashPrBillWave(FreashPrBillWaveReq req);


        /// <summary>
        /// 要货申请单检测 ma_pr_get_freashPrBill_CheckNewRequestBill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("要货申请单检测 ma_pr_get_freashPrBill_CheckNewRequestBill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetfreashPrBillCheckNewRequestBill")]
        Stream GetfreashPrBillCheckNewRequestBill(FreashPrBillWaveReq req);

        /// <summary>
        /// 补单接口 ma_pr_get_freashPrBill_AddNewRequestBill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("补单接口 ma_pr_get_freashPrBill_AddNewRequestBill")]
        [WebInvoke(Method = "POST", UriTemplate = "GetfreashPrBillAddNewRequestBill")]
        Stream GetfreashPrBillAddNewRequestBill(FreashPrBillWaveReq req);

        /// <summary>
        /// 生鲜采配波次选择 ma_pr_get_freashPrBill_WaveListChoose
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("生鲜采配波次选择 ma_pr_get_freashPrBill_WaveListChoose")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillWaveListChoose")]
        Stream GetFreashPrBillWaveListChoose(FreashPrBillWaveReq req);


        /// <summary>
        /// 检测增加商品是否已经存在采配清单 ma_pr_get_freashPrBill_ItemCheck
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("检测增加商品是否已经存在采配清单 ma_pr_get_freashPrBill_ItemCheck")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillItemCheck")]
        Stream GetFreashPrBillItemCheck(FreashPrBillWaveReq req);


        /// <summary>
        /// 获取波次的状态 ma_pr_get_freashPrBill_WaveStatus
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取波次的状态 ma_pr_get_freashPrBill_WaveStatus")]
        [WebInvoke(Method = "POST", UriTemplate = "GetFreashPrBillWaveStatus")]
        Stream GetFreashPrBillWaveStatus(FreashPrBillWaveReq req);


        /// <summary>
        /// 预核销（查询优惠券接口）店务通支持中台券
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预核销（查询优惠券接口）店务通支持中台券")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiPreConsumeCoupon")]
        Stream ZhongTaiPreConsumeCoupon(Selrolio.Model.ZhongTai.PreConsumeCouponReqeust req);


        /// <summary>
        /// 取消预核销 店务通支持中台券
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("取消预核销 店务通支持中台券")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiCancelPreConsumeCoupon")]
        Stream ZhongTaiCancelPreConsumeCoupon(Selrolio.Model.ZhongTai.CancelPreConsumeCouponReqeust req);

        /// <summary>
        /// 收银员注册到中台 店务通支持中台御商
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("收银员注册到中台 店务通支持中台御商")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiCashierLogin")]
        Stream ZhongTaiCashierLogin(Selrolio.Model.ZhongTai.CashierRegisterZT req);

        /// <summary>
        /// 预盘单列表接口 ma_pr_get_pre_check_lists
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预盘单列表接口 ma_pr_get_pre_check_lists")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPreCheckLists")]
        Stream GetPreCheckLists(PreStockCheckReq req);

        /// <summary>
        /// 预盘单列表详情接口 ma_pr_get_pre_check_info
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预盘单列表详情接口 ma_pr_get_pre_check_info")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPreCheckDetail")]
        Stream GetPreCheckDetail(PreStockCheckReq req);

        /// <summary>
        /// 预盘单保存接口 ma_pr_insert_pre_check
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预盘单保存接口 ma_pr_insert_pre_check")]
        [WebInvoke(Method = "POST", UriTemplate = "SavePreCheckDetail")]
        Stream SavePreCheckDetail(SavePreStockCheckReq req);

        /// <summary>
        /// 预盘单货位选择 ma_pr_get_stocktaking_shelflist
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预盘单货位选择 ma_pr_get_stocktaking_shelflist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPreCheckShelfList")]
        Stream GetPreCheckShelfList(PreStockCheckReq req);

        /// <summary>
        /// 盘点单选择预盘单列表 ma_pr_get_stocktaking_prelist
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("盘点单选择预盘单列表 ma_pr_get_stocktaking_prelist")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPreCheckListsWhenStockTaking")]
        Stream GetPreCheckListsWhenStockTaking(PreStockCheckWhenStockTakingReq req);

        /// <summary>
        /// 盘点单选择预盘单明细 ma_pr_get_stocktaking_preinfo
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("盘点单选择预盘单明细 ma_pr_get_stocktaking_preinfo")]
        [WebInvoke(Method = "POST", UriTemplate = "GetPreCheckDetailWhenStockTaking")]
        Stream GetPreCheckDetailWhenStockTaking(PreStockCheckWhenStockTakingReq req);

        /// <summary>
        /// 预盘单更新陈列 ma_pr_update_stocktaking_shelf
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("预盘单更新陈列 ma_pr_update_stocktaking_shelf")]
        [WebInvoke(Method = "POST", UriTemplate = "UpdatePreCheckShelf")]
        Stream UpdatePreCheckShelf(PreStockCheckWhenStockTakingReq req);


        /// <summary>
        /// 获取报表列表 ma_pr_get_grant_report
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取报表列表 ma_pr_get_grant_report")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReportGroupSet")]
        Stream GetReportGroupSet(MaPrReportGroupSetReq req);

        /// <summary>
        /// 获取报表的基础配置 ma_pr_get_report_condition
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("获取报表的基础配置 ma_pr_get_report_condition")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReportGroupCondition")]
        Stream GetReportGroupCondition(MaPrReportGroupConditionReq req);

        /// <summary>
        /// 报表查询通用接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("报表查询通用接口")]
        [WebInvoke(Method = "POST", UriTemplate = "GetReportGroupDataCommon")]
        Stream GetReportGroupDataCommon(MaPrReportGroupDataCommonProcedureReq req);


        /// <summary>
        /// 会员充值 ma_pr_insert_Vip_Cost_Cz
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("会员充值 ma_pr_insert_Vip_Cost_Cz")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertDepositMoneyInVipCard")]
        Stream InsertDepositMoneyInVipCard(MaPrInsertVipDepositMoneyReq req);

        /// <summary>
        /// 保存分拣组数据 Ma_pr_insert_AgrpGather
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存分拣组数据 Ma_pr_insert_AgrpGather")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertAgrpGather")]
        Stream InsertAgrpGather(InsertAgrpGatherReq req);


        /// <summary>
        /// 厨打下载过程 ma_pr_get_cookprint
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("厨打下载过程 ma_pr_get_cookprint")]
        [WebInvoke(Method = "POST", UriTemplate = "GetCookPrint")]
        Stream GetCookPrint(CookPrintReq req);


        /// <summary>
        /// 采购清单供应商商品列表保存接口 ma_pr_freashPrBill_insert_itemsup
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("采购清单供应商商品列表保存接口 ma_pr_freashPrBill_insert_itemsup")]
        [WebInvoke(Method = "POST", UriTemplate = "FreashPrBill_Insert_itemsup")]
        Stream FreashPrBill_Insert_itemsup(freashPrBill_insert_itemsupReq req);


        /// <summary>
        /// 生鲜采配 商品仓库设置保存 ma_pr_freashPrBill_insert_itemstock
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("生鲜采配 商品仓库设置保存 ma_pr_freashPrBill_insert_itemstock")]
        [WebInvoke(Method = "POST", UriTemplate = "FreashPrBill_Insert_itemstock")]
        Stream FreashPrBill_Insert_itemstock(freashPrBill_insert_itemstockReq req);

        /// <summary>
        /// 角色权限保存 复用临时表ma_t_gather_item来转数据ma_pr_insert_operrole
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("角色权限保存 复用临时表ma_t_gather_item来转数据ma_pr_insert_operrole")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertOperRoles")]
        Stream InsertOperRoles(InsertOperRolesReq req);



        /// <summary>
        /// 会员充值套餐ma_pr_get_Vip_CzSuit
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("会员充值套餐ma_pr_get_Vip_CzSuit")]
        [WebInvoke(Method = "POST", UriTemplate = "GetVipCzSuit")]
        Stream GetVipCzSuit(VipCzSuitReq req);


        /// <summary>
        /// 优采小程序-保存对账单ma_pr_insert_bestpurchase_acbill
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("优采小程序-保存对账单ma_pr_insert_bestpurchase_acbill")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertPurchaseACBill")]
        Stream InsertPurchaseACBill(InsertPurchaseACBillReq req);

        /// <summary>
        /// 保存排面调整单 ma_t_ItemFacing_Master_Temp
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存排面调整单 ma_t_ItemFacing_Master_Temp")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertGoodsArrange")]
        Stream InsertGoodsArrange(InsertGoodsArrangeReq req);

        /// <summary>
        /// 保存退货计划单 ma_pr_insert_ItemReturnPlan
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("保存退货计划单 ma_pr_insert_ItemReturnPlan")]
        [WebInvoke(Method = "POST", UriTemplate = "InsertReturnPlan")]
        Stream InsertReturnPlan(InsertPurchaseOrderPlanReq req);


        /// <summary>
        /// 查询有数会员免密信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        [Description("查询有数会员免密信息")]
        [WebInvoke(Method = "POST", UriTemplate = "ZhongTaiGetCardExVo")]
        Stream ZhongTaiGetCardExVo(Selrolio.Model.Erp.PDA.SsPrGetVipDetailRequest req);


        #endregion

        #endregion


    }


    #endregion

}
