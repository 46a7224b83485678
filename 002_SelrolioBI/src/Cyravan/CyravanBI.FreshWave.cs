/*
 * Serves the store business-area, picking-wave, online-order import and batch image upload
 * operations of the partial CyravanBI class as thin wrappers over the _basisDI, _salesDI and
 * _cyravanDI data layers. Most query methods call one data-layer method and return the first table
 * of its DataSet, its first row as a JObject, or the first item of a list, wrapped in a
 * ReturnModel. Any exception is logged through _sysLogChannel and returned as a failed ReturnModel
 * with code "-9". The order path starts ExecMPYouPiInsertTicketOrder on a background task. That
 * method pulls the online order over HTTP, writes it locally unless it is already there, posts the
 * payment, and reports the outcome through MPYouPiInsertTicketOrderCallBack. The image path looks
 * up picture URLs with a stored procedure and hands them to uploadImageOss on a new thread.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selrolio.Lib.Helper;
using System.Transactions;
using System.Threading.Tasks;
using Selrolio.Model.Sys.DBHelp;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.ServiceModel;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 门店设置

        #region 门店商圈管理-新增
        /// <summary>
        /// 门店商圈管理-新增
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<BranchInfoAreaDTO> InsertBranchArea(BranchInfoAreaReq req, bool isWcfDuplex = false)
        {
            // The empty model is created before the try because the same instance is handed to
            // either Success or Fail.
            var vModel = new ReturnModel<BranchInfoAreaDTO>();
            try
            {
                // The null-conditional FirstOrDefault gives null when the data layer returns null
                // or an empty collection, so a null DTO is passed to Success rather than an
                // exception being thrown.
                return CommonDealReturnModel.Success(
                    vModel,
                    _basisDI.InsertBranchArea(req)?.FirstOrDefault());
            }
            catch (Exception e)
            {
                // Every failure, whether from the database or from indexing the result, is logged
                // and then returned with code "-9" and the exception message instead of being
                // rethrown.
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail(vModel, "-9", e.Message);
            }
        }
        #endregion


        #region 门店商圈管理-列表
        /// <summary>
        /// 门店商圈管理-列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetBranchAreaList(BranchInfoAreaReq req, bool isWcfDuplex = false)
        {
            var vModel = new ReturnModel<DataTable>();
            try
            {
                // Only the first table is returned; a DataSet with no tables makes Tables[0]
                // throw, which the catch turns into a "-9" failure.
                DataSet ds = _basisDI.GetBranchAreaList(req);
                return CommonDealReturnModel.Success(
                    vModel,
                    ds.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail(vModel, "-9", e.Message);
            }
        }
        #endregion

        #region 门店商圈管理-详情
        /// <summary>
        /// 门店商圈管理-详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetBranchAreaDetail(BranchInfoAreaReq req, bool isWcfDuplex = false)
        {
            var vModel = new ReturnModel<DataTable>();
            try
            {
                // Same shape as the list query: the detail is the whole first table, not a single
                // row.
                var ds = _basisDI.GetBranchAreaDetail(req);
                return CommonDealReturnModel.Success(vModel, ds.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail(vModel, "-9", e.Message);
            }
        }
        #endregion
        #endregion

        #region 新零售业务

        /// <summary>
        /// 波次-列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillWavelist(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<DataTable>();
            try
            {
                // Wave queries go through _salesDI rather than _basisDI, but follow the same
                // first-table rule.
                var ds = _salesDI.GetFreashPrBillWavelist(req);
                return CommonDealReturnModel.Success(vmodel, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 波次-详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillWaveDetail(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<DataTable>();
            try
            {
                // A DataSet with no tables fails here with "-9"; an empty first table is returned
                // as a success.
                var ds = _salesDI.GetFreashPrBillWaveDetail(req);
                return CommonDealReturnModel.Success(vmodel, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }
        /// <summary>
        /// 新增波次
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<FreashPrBillWaveDTO> InsertFreashPrBillWave(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<FreashPrBillWaveDTO>();
            try
            {
                // Only the first returned DTO is reported back; any further rows from the insert
                // are dropped.
                return CommonDealReturnModel.Success(vmodel, _salesDI.InsertFreashPrBillWave(req)?.FirstOrDefault());

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 波次分拣(requestbill)页面获取开单信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<JObject> GetfreashPrBillCheckNewRequestBill(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<JObject>();
            try
            {
                var ds = _salesDI.GetfreashPrBillCheckNewRequestBill(req);
                // Only the first table reaches JsonHelper.FirstOrDefaultToJObject, so the caller
                // gets a single JObject rather than the whole table.
                return CommonDealReturnModel.Success(vmodel, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 波次分拣(requestbill)加行获取商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<FreashBillWaveDTO>> GetfreashPrBillAddNewRequestBill(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<List<FreashBillWaveDTO>>();
            try
            {
                // The list from the data layer is returned as is, without any first-item
                // reduction, so a null list passes straight into Success.
                return CommonDealReturnModel.Success(vmodel, _salesDI.GetfreashPrBillAddNewRequestBill(req));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        #region 波次管理2.0
        /// <summary>
        /// 波次-列表 选择
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillWaveListChoose(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<DataTable>();
            try
            {
                // This selection list shares the first-table rule with the plain wave list.
                var ds = _salesDI.GetFreashPrBillWaveListChoose(req);
                return CommonDealReturnModel.Success(vmodel, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 波次-单据检查
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<JObject> GetFreashPrBillItemCheck(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<JObject>();
            try
            {
                // The check result is reduced to a single JObject in the same way as the
                // request-bill header lookup.
                var ds = _salesDI.GetFreashPrBillItemCheck(req);
                return CommonDealReturnModel.Success(vmodel, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 波次-列表展示状态
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillWaveStatus(FreashPrBillWaveReq req, bool isWcfDuplex = false)
        {
            var vmodel = new ReturnModel<DataTable>();
            try
            {
                // Status rows are returned as the raw first table for the caller to interpret.
                var ds = _salesDI.GetFreashPrBillWaveStatus(req);
                return CommonDealReturnModel.Success(vmodel, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(vmodel, "-9", ex.Message);
            }
        }
        #endregion
        #endregion

        #region 下单接口

        /// <summary>
        /// Success with an empty string is returned at once, so the caller learns nothing about the
        /// import; the real outcome is sent later through MPYouPiInsertTicketOrderCallBack.
        /// </summary>
        public ReturnModel<string> MPYouPiInsertTicketOrder(CommonOrderCmdReq req, bool isWcfDuplex = true)
        {
            var vModal = new ReturnModel<string>();
            Task.Factory.StartNew(() =>
            {
                ExecMPYouPiInsertTicketOrder(req);
            });
            return CommonDealReturnModel.Success(vModal, "");
        }

        /// <summary>
        /// Imports one online order and always tries to end with a callback, whether the import
        /// succeeded, was skipped as already present, or failed.
        /// </summary>
        public void ExecMPYouPiInsertTicketOrder(CommonOrderCmdReq req)
        {
            #region 初始化变量

            MaTSalesTicketMasterExt ListData;
            // The full request is logged at debug level before any parsing, so failed orders can
            // be traced from their input.
            SysLogHelper.Debug(_sysLogChannel, "ExecMPYouPiInsertTicketOrder", "入参:" + JsonHelper.ToJsonStr(req));

            // The callback is built before the try so that the catch can still report against the
            // same customer, sheet, branch and payment identifiers. A custId that is not an
            // integer makes int.Parse throw here, before the try, so no callback is sent for it.
            TicketCallBackReq CallBackReq = new TicketCallBackReq()
            {
                CustId = int.Parse(req.custId),
                SheetNo = req.sheetNo,
                BranchId = req.XWZXBranchNo,
                OrderNo = req.payId
            };
            #endregion
            try
            {
                #region 获取线上订单数据
                // The online order is fetched from the merchant-assistant service, with the
                // channel value sent as the token header.
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistantCallBack/GetMPYouPiTicketOrder";
                Dictionary<string, string> headPars = new Dictionary<string, string>();
                headPars.Add("token", _sysLogChannel.Channel);

                // PostHttp returns a tuple: Item1 is the success flag and Item2 is the
                // deserialized order.
                var resStr = HttpHelper.PostHttp<MaTSalesTicketMasterExt>(_sysLogChannel, url, req, headPars);

                // A failed call, a missing body or a body without SheetNo all throw into the outer
                // catch, which sends Status "0".
                if (!resStr.Item1 || resStr.Item2 == null || resStr.Item2.SheetNo == null)
                {
                    throw new Exception("未拉取到线上的订单数据");
                }

                #endregion

                ListData = resStr.Item2;

                #region 判断单据是否已经插入

                // isExit marks an order that needs no local write. insertres carries the local
                // sheet number that is reported as UpFlag and used for the payment.
                bool isExit = false;
                MaPrInsertTicketResp insertres = new MaPrInsertTicketResp();

                // Sheet numbers starting with "YH" go to the request tables
                // (ma_t_request_master/detail); all others go to the sales-ticket tables.
                if (ListData.SheetNo.StartsWith("YH"))
                {
                    // An order with UsedType 3 is not written at all; its own UpFlag is reported
                    // back as the local sheet number with status "1".
                    if (ListData.UsedType == 3)
                    {
                        isExit = true;
                        insertres.SheetNo = ListData.UpFlag;
                        CallBackReq.Status = "1";
                        CallBackReq.Msg = "成功";
                        CallBackReq.UpFlag = ListData.UpFlag;
                    }
                    else
                    {
                        // A non-null result from CheckExist means the sheet is already stored; its
                        // Memo is reused as the local sheet number and nothing is inserted.
                        var checkres = _cyravanDI.CheckExist(ListData.SheetNo, "ma_t_request_master");
                        if (checkres != null)
                        {
                            isExit = true;
                            insertres.SheetNo = checkres.Memo;
                            CallBackReq.Status = "1";
                            CallBackReq.Msg = "成功";
                            CallBackReq.UpFlag = checkres.Memo;
                        }
                    }
                    if (!isExit)
                    {
                        #region 插入门票列表数据

                        // The master row is mapped field by field from the online order, with
                        // UpFlag reset to "0" and TemplateId left empty.
                        var maTRequestMasterReq = new MaTRequestMasterReq()
                        {
                            SheetNo = ListData.SheetNo,
                            BranchId = ListData.BranchId,
                            BranchIdDb = ListData.BranchIdDb,
                            VoucherNo = ListData.VoucherNo,
                            CustNo = ListData.CustNo,
                            SupNo = ListData.SupNo,
                            OrderType = ListData.OrderType,
                            Discount = ListData.Discount,
                            RealAmt = ListData.RealAmt,
                            PaidAmt = ListData.PaidAmt,
                            OperId = ListData.OperId,
                            OperDate = ListData.OperDate,
                            OrderMan = ListData.OrderMan,
                            TotalAmt = ListData.TotalAmt,
                            Memo = ListData.Memo,
                            UpFlag = "0",
                            //新增字段
                            TemplateId = ""
                        };
                        //删除门票表数据
                        _cyravanDI.DeleteRowByColumn("ma_t_request_master", "sheetNo", ListData.SheetNo);
                        // Existing master rows for this sheet number are deleted before the
                        // insert, so a repeated import replaces the row rather than duplicating
                        // it. In this branch the deletes and inserts are separate calls with no
                        // shared transaction.
                        _salesDI.InsertRequestMaster(maTRequestMasterReq);
                        #endregion

                        #region 插入门票详情数据
                        // Detail rows are deleted and rewritten only when the order has details;
                        // with null or empty Details, any stored detail rows for the sheet stay
                        // untouched.
                        if (ListData.Details != null && ListData.Details.Count > 0)
                        {
                            //删除门票详情表数据
                            _cyravanDI.DeleteRowByColumn("ma_t_request_detail", "sheetNo", ListData.SheetNo);

                            foreach (var item in ListData.Details)
                            {
                                var maTRequestDetailReq = new MaTRequestDetailReq()
                                {
                                    FlowId = item.FlowId,
                                    SheetNo = item.SheetNo,
                                    ItemId = item.ItemId,
                                    ItemSubno = item.ItemSubno,
                                    UnitNo = item.UnitNo,
                                    UnitFactor = item.UnitFactor,
                                    OriginalPrice = item.OriginalPrice,
                                    OriginalQty = item.OriginalQty,
                                    ActuralPrice = item.ActuralPrice,
                                    ActuralQty = item.ActuralQty,
                                    SubAmt = item.SubAmt,
                                    OldFlowId = item.OldFlowId,
                                    ProductDate = item.ProductDate,
                                    SalePrice = item.SalePrice,
                                    Memo = item.Memo,
                                    PsSpec = item.PsSpec,
                                    Pcs = item.Pcs
                                };
                                // One insert call is made per detail item, keeping each item's
                                // FlowId and SheetNo from the online data.
                                _salesDI.InsertRequestDetail(maTRequestDetailReq);
                            }
                        }

                        #endregion
                        // The inner try keeps a failure of the final procedure from reaching the
                        // outer catch, so the payment step and the callback still run.
                        try
                        {
                            // InsertRequestWeiXin runs only after the master and detail rows
                            // exist; its first result supplies the local sheet number, or an empty
                            // one when nothing is returned.
                            insertres = _salesDI.InsertRequestWeiXin(ListData.SheetNo)?.FirstOrDefault() ?? new MaPrInsertTicketResp { SheetNo = "" };
                            CallBackReq.Status = "1";
                            CallBackReq.Msg = "成功";
                            CallBackReq.UpFlag = insertres.SheetNo;
                        }
                        catch (Exception exx)
                        {
                            // The sheet number is cleared and status "-1" is set, which separates
                            // this failure from the "0" sent by the outer catch.
                            insertres.SheetNo = "";
                            CallBackReq.Status = "-1";
                            CallBackReq.Msg = exx.Message;
                        }
                    }
                }
                else
                {
                    // Non-YH orders get the same UsedType 3 short-circuit as request orders.
                    if (ListData.UsedType == 3)
                    {
                        isExit = true;
                        insertres.SheetNo = ListData.UpFlag;
                        CallBackReq.Status = "1";
                        CallBackReq.Msg = "成功";
                        CallBackReq.UpFlag = ListData.UpFlag;
                    }
                    else
                    {
                        //判断单据是否已经插入
                        var checkres = _cyravanDI.CheckExist(ListData.SheetNo, "ma_t_sales_ticket_master");
                        // The existence check runs against ma_t_sales_ticket_master here, so a YH
                        // sheet and a non-YH sheet with the same number are checked independently.
                        if (checkres != null)
                        {
                            isExit = true;
                            insertres.SheetNo = checkres.Memo;
                            CallBackReq.Status = "1";
                            CallBackReq.Msg = "成功";
                            CallBackReq.UpFlag = checkres.Memo;
                        }
                    }

                    if (!isExit)
                    {
                        #region 开启事务

                        // The deletes and inserts for the master and details all receive the same
                        // tran object from BeginTransactionAction. The master is deleted before it
                        // is reinserted, and details are deleted only when there are details to
                        // write.
                        _cyravanDI.BeginTransactionAction((tran) =>
                        {
                            //删除门票列表数据
                            _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "SheetNo", ListData.SheetNo, tran);
                            //插入门票列表数据
                            _salesDI.GetInsertSalesTicketMasterTransResp(ListData, tran);

                            //插入门票详情数据
                            if (ListData.Details != null && ListData.Details.Count > 0)
                            {
                                //删除门票详情表数据
                                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "SheetNo", ListData.SheetNo, tran);

                                // Each detail item is passed whole to the data layer together with
                                // the shared transaction.
                                foreach (var item in ListData.Details)
                                {
                                    _salesDI.GetInsertSalesTicketDetailTransResp(item, tran);
                                }
                            }
                        });

                        #endregion
                        try
                        {
                            // MPYouPiInsertTicket runs after the transaction block returns,
                            // passing the setting id and both stock flags from the request; its
                            // first result gives the local sheet number.
                            insertres = _salesDI.MPYouPiInsertTicket(ListData.SheetNo, req.sysSettingId, req.stockFlagItem, req.stockFlagFreash)?.FirstOrDefault() ?? new MaPrInsertTicketResp { SheetNo = "" };
                            CallBackReq.Status = "1";
                            CallBackReq.Msg = "成功";
                            CallBackReq.UpFlag = insertres.SheetNo;
                        }
                        catch (Exception exx)
                        {
                            // As in the YH branch, a failed insert procedure leaves an empty sheet
                            // number and status "-1" but still goes on to payment and callback.
                            insertres.SheetNo = "";
                            CallBackReq.Status = "-1";
                            CallBackReq.Msg = exx.Message;
                        }
                    }
                }

                #endregion

                //调用支付接口
                if (ListData.Pays != null)
                {
                    try
                    {
                        // For product codes "4", "18" and "32", an empty local sheet number falls
                        // back to the request's sheetNo; other codes pass insertres.SheetNo
                        // unchanged. For example, when the insert procedure fails under code "18",
                        // the payment is posted against req.sheetNo.
                        if (_sysLogChannel.productCode == "4" || _sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                        {
                            _salesDI.MPYouPiPayTicket(insertres.SheetNo == "" ? req.sheetNo : insertres.SheetNo, "X2", ListData.Pays.PayAmount.ToString(), ListData.Pays.TradeNo, ListData.Pays.AppUniqueNo);
                        }
                        else
                        {
                            _salesDI.MPYouPiPayTicket(insertres.SheetNo, "X2", ListData.Pays.PayAmount.ToString(), ListData.Pays.TradeNo, ListData.Pays.AppUniqueNo);
                        }
                        // A payment failure sets PayStatus "0" and appends its message to the
                        // existing Msg, so a successful import can report "成功" followed by the
                        // payment error; Status itself is not changed.
                        CallBackReq.PayStatus = "1";
                    }
                    catch (Exception exx)
                    {
                        CallBackReq.PayStatus = "0";
                        CallBackReq.Msg += exx.Message;
                    }
                }
                // These totals are copied on every path that reaches this point, including skipped
                // and failed imports.
                CallBackReq.TotalAmt = ListData.TotalAmt;
                CallBackReq.UsedType = ListData.UsedType;

                // Exactly one callback is sent on this path; the outer catch sends its own if
                // anything above throws.
                MPYouPiInsertTicketOrderCallBack(CallBackReq);
            }
            catch (Exception ex)
            {
                // Any exception that escapes the branches above, including the fetch failure, is
                // reported online with Status "0" and the message prefixed.
                SysLogHelper.Error(_sysLogChannel, ex);
                //推送线上
                CallBackReq.Status = "0";
                CallBackReq.Msg = "下单异常，" + ex.Message;
                MPYouPiInsertTicketOrderCallBack(CallBackReq);
            }
        }

        /// <summary>
        /// Posts the callback to the merchant-assistant service with the same token header. The
        /// response is read into vres but not inspected, and nothing is returned.
        /// </summary>
        public void MPYouPiInsertTicketOrderCallBack(TicketCallBackReq req)
        {
            string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistantCallBack/MPYouPiInsertTicketOrderCallBack";
            Dictionary<string, string> headPars = new Dictionary<string, string>();
            headPars.Add("token", _sysLogChannel.Channel);

            var vres = HttpHelper.PostHttp<MaTSalesTicketMasterExt>(_sysLogChannel, url, req, headPars);
        }
        #endregion

        #region 批量图片上传接口
        public ReturnModel<DataTable> MPYouPiInsertImageBatch(InsertCategoryItemsImageReq req, bool isWcfDuplex = true)
        {
            var vModal = new ReturnModel<DataTable>();
            // Only product code "18" may use batch upload; others fail with "-4" before any
            // database work.
            if (_sysLogChannel.productCode != "18")
            {
                return CommonDealReturnModel.Fail(vModal, "-4", "批量图片上传只支持智海鲸");
            }
            // An empty item list fails with "-25"; this check runs outside the try, so it is not
            // logged.
            if (req.iteminfos.Count() <= 0)
            {
                return CommonDealReturnModel.Fail(vModal, "-25", "商品列表不能为空");
            }
            try
            {
                List<DbPars> dbPars = new List<DbPars>();
                // All item numbers are sent as one VarChar(5000) parameter rather than one
                // parameter per item.
                dbPars.Add(new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 5000, ParameterName = "@ItemIds", Value = req.itemNos });
                var ds = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_Get_ItemPicUrl", dbPars.ToArray(), "0");
                // Uploads start only when the procedure returns at least one row; otherwise the
                // method still reports success with nothing uploaded.
                if (ds.Tables.Count >= 1 && ds.Tables[0]?.Rows?.Count >= 1)
                {
                    List<YouPiItemsImageResp> Items = ReflectionHelper.DataTableToList<YouPiItemsImageResp>(ds.Tables[0]);
                    if (Items != null && Items.Count() >= 1)
                    {
                        SysLogHelper.Info(_sysLogChannel, "异步执行图片上传方法", JsonHelper.ToJsonStr(Items));

                        // The upload runs on its own thread, so this method returns before any
                        // image is uploaded and upload errors are not reported to the caller.
                        System.Threading.Thread thd = new System.Threading.Thread(() =>
                        {
                            uploadImageOss(req.custId, Items);
                        });
                        thd.Start();
                    }
                }
                // Success is returned with null data whether or not an upload was started.
                return CommonDealReturnModel.Success(vModal, null);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return CommonDealReturnModel.Fail(vModal, "-9", e.Message);
            }
        }

        #endregion

    }
}
