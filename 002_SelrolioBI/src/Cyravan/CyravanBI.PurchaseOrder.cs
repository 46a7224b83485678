using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 客户、基础资料、删除单据
        /// <summary>
        /// 获取客户往来信息查询
        /// </summary>
        public ReturnModel<DataTable> GetCustomerListQuery(MaPrGetCustomerListQueryReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rm = new ReturnModel<DataTable>();
            try
            {
                DataSet ds = _personDI.GetCustomerListQuery(req);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// pda获取基础资料(Restful服务的IP、端口)
        /// </summary>
        public ReturnModel<PdaRestfulConfigResp> PdaRestfulConfig(PdaRestfulConfigReq req, bool isWcfDuplex = false)
        {
            ReturnModel<PdaRestfulConfigResp> rm = new ReturnModel<PdaRestfulConfigResp>();
            try
            {
                var set = CustConfigHelper.GetCustSetComInstrance();
                var resData = new PdaRestfulConfigResp()
                {
                    Ip = set.RestIP,
                    Port = set.RestPort,
                    IsRuning = set.RestIsRuning
                };
                resData.ProductCodeForMerchantAssistant = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.ProductCodeForPDA;
                return CommonDealReturnModel.Success(rm, resData);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        public ReturnModel<MaPrSheetDeleteResp> SheetDelete(MaPrSheetDeleteReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrSheetDeleteResp> rm = new ReturnModel<MaPrSheetDeleteResp>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            if (string.IsNullOrWhiteSpace(req.SheetType))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetType参数不能为空");
            }
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.SheetDelete(req.SheetType, req.SheetNo, req.OrperId)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }
        #endregion

        #region 调价单
        /// <summary>
        /// 获取有改价权限员工所在门店列表
        /// </summary>
        public ReturnModel<List<MaPrGetPriceadjustmentBranchListResp>> GetPriceadjustmentBranchList(MaPrGetPriceadjustmentBranchListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPriceadjustmentBranchListResp>> rm = new ReturnModel<List<MaPrGetPriceadjustmentBranchListResp>>();
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetPriceadjustmentBranchList(req.SheetNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取调价单信息
        /// </summary>
        public ReturnModel<List<MaPrGetPriceadjustmentInfoResp>> GetPriceadjustmentInfo(MaPrGetPriceadjustmentInfoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPriceadjustmentInfoResp>> rm = new ReturnModel<List<MaPrGetPriceadjustmentInfoResp>>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetPriceadjustmentInfo(req.SheetNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取调价单列表
        /// </summary>
        public ReturnModel<List<MaPrGetPriceadjustmentListResp>> GetPriceadjustmentList(MaPrGetPriceadjustmentListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPriceadjustmentListResp>> rm = new ReturnModel<List<MaPrGetPriceadjustmentListResp>>();
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetPriceadjustmentList(req.BeginDate, req.EndDate, req.OperId));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 新增调价单：先存主表、明细、门店，再生成调价单
        /// </summary>
        public ReturnModel<MaPrInsertPriceadjustmentResp> InsertPriceadjustment(MaPrInsertPriceadjustmentReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertPriceadjustmentResp> rm = new ReturnModel<MaPrInsertPriceadjustmentResp>();
            string sheetNo = req?.Master?.SheetNo;
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            var lockobj = LockHelper.GetLock(sheetNo);
            Monitor.Enter(lockobj);
            try
            {
                if (lockobj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail(rm, "-9", "3s内不能重复保存");
                }
                lockobj.ExpireDate = DateTime.Now.AddSeconds(3);

                UpFlagStatusResp upFlagStatusResp = _cyravanDI.CheckReCall(sheetNo, "ma_t_priceadjustment_master");
                if (upFlagStatusResp != null)
                {
                    return CommonDealReturnModel.Fail(rm, "-31", "单据已生成，单号" + upFlagStatusResp.Memo + "，请确认", new MaPrInsertPriceadjustmentResp() { SheetNo = upFlagStatusResp.Memo });
                }
                _cyravanDI.DeleteRowByColumn("ma_t_priceadjustment_master", "SheetNo", sheetNo);
                _salesDI.InsertPriceadjustmentMaster(req.Master);
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_priceadjustment_detail", "SheetNo", sheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertPriceadjustmentDetail(item);
                    }
                }
                if (req.Branch != null && req.Branch.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_priceadjustment_branch", "SheetNo", sheetNo);
                    foreach (var item in req.Branch)
                    {
                        _salesDI.InsertPriceadjustmentBranch(item);
                    }
                }
                return CommonDealReturnModel.Success(rm, _salesDI.InsertPriceadjustment(sheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
        }

        /// <summary>
        /// 审核调价单
        /// </summary>
        public ReturnModel<string> ApprovePriceadjustment(MaPrApprovePriceadjustmentReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.ApprovePriceadjustment(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }
        #endregion

        #region 采购单
        /// <summary>
        /// 审核采购单
        /// </summary>
        public ReturnModel<string> ApprovePurchaseOrder(MaPrApprovePurchaseOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.ApprovePurchaseOrder(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取采购单列表
        /// </summary>
        public ReturnModel<List<MaPrGetPurchaseOrderListResp>> GetPurchaseOrderList(MaPrGetPurchaseOrderListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPurchaseOrderListResp>> rm = new ReturnModel<List<MaPrGetPurchaseOrderListResp>>();
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetPurchaseOrderList(req.BeginDate, req.EndDate, req.OperId, req.SupNo, req.SheetNo, req.BranchNo, req.ItemId));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 新增采购单
        /// </summary>
        public ReturnModel<MaPrInsertPurchaseOrderResp> InsertPurchaseOrder(MaPrInsertPurchaseOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertPurchaseOrderResp> rm = new ReturnModel<MaPrInsertPurchaseOrderResp>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            var lockobj = LockHelper.GetLock(req.SheetNo);
            Monitor.Enter(lockobj);
            try
            {
                if (lockobj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail(rm, "-9", "3s内不能重复保存");
                }
                lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
                return CommonDealReturnModel.Success(rm, _salesDI.InsertPurchaseOrder(req.SheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
        }

        /// <summary>
        /// 小蜜优采-新增采购单
        /// </summary>
        public ReturnModel<MaPrInsertPurchaseOrderResp> InsertPurchaseOrderForMP(MaPrInsertPurchaseOrderReq req, bool isWcfDuplex = false)
        {
            return InsertPurchaseOrder(req, isWcfDuplex);
        }
        #endregion

        #region 配送收货
        /// <summary>
        /// 获取配送收货单原单
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReceivingOrilistResp>> GetDeliveryReceivingOrilist(MaPrGetDeliveryReceivingOrilistReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetDeliveryReceivingOrilistResp>> rm = new ReturnModel<List<MaPrGetDeliveryReceivingOrilistResp>>();
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReceivingOrilist(req.BeginDate, req.EndDate, req.OperId));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }
        #endregion

        #region 采购计划单
        /// <summary>
        /// 保存采购计划单
        /// </summary>
        public ReturnModel<InsertPurchaseOrderPlanResp> InsertPurchaseOrderPlan(InsertPurchaseOrderPlanReq req, bool isWcfDuplex = false)
        {
            ReturnModel<InsertPurchaseOrderPlanResp> rm = new ReturnModel<InsertPurchaseOrderPlanResp>();
            string sheetNo = req?.Master?.SheetNo;
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            var lockobj = LockHelper.GetLock(sheetNo);
            Monitor.Enter(lockobj);
            try
            {
                if (lockobj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail(rm, "-9", "3s内不能重复保存");
                }
                lockobj.ExpireDate = DateTime.Now.AddSeconds(3);

                UpFlagStatusResp upFlagStatusResp = _cyravanDI.CheckReCall(sheetNo, "ma_t_receiving_note_master");
                if (upFlagStatusResp != null)
                {
                    return CommonDealReturnModel.Fail(rm, "-31", "单据已生成，单号" + upFlagStatusResp.Memo + "，请确认", new InsertPurchaseOrderPlanResp() { SheetNo = upFlagStatusResp.Memo });
                }
                _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_master", "sheetNo", sheetNo);
                _salesDI.InsertReceivingNoteMaster(req.Master);
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_receiving_note_detail", "sheetNo", sheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertReceivingNoteDetail(item);
                    }
                }
                return CommonDealReturnModel.Success(rm, _salesDI.InsertPurchaseOrderPlan(sheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
        }

        /// <summary>
        /// 采购计划单转单(生成调拨单)
        /// </summary>
        public ReturnModel<string> InsertPurchaseOrderPlanTransfer(InsertPurchaseOrderPlanTransferReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            if (string.IsNullOrWhiteSpace(req?.SheetNo))
            {
                return CommonDealReturnModel.Fail(rm, "-16", "SheetNo参数不能为空");
            }
            var lockobj = LockHelper.GetLock(req.SheetNo);
            Monitor.Enter(lockobj);
            try
            {
                if (lockobj.ExpireDate >= DateTime.Now)
                {
                    return CommonDealReturnModel.Fail(rm, "-9", "3s内不能重复保存");
                }
                lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
                return CommonDealReturnModel.Success(rm, _salesDI.InsertPurchaseOrderPlanTransfer(req.SheetNo, req.OperId).ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
            finally
            {
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
        }
        #endregion
    }
}
