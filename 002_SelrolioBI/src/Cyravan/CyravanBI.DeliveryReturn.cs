/*
 * Business-layer methods for delivery returns, discounted delivery goods recovery,
 * order-with-deduction, e-receipts, barcode printing, shopping carts and day-end batch queries.
 * Most methods pass request fields to one of the data-access members (_salesDI, _cyravanDI,
 * _basisDI, _personDI), wrap the result with CommonDealReturnModel.Success, and on any exception
 * log it to _sysLogChannel and return code "-9" with the exception message. The two save methods
 * hold a per-sheet lock object from LockHelper.GetLock through Monitor and delete existing rows
 * for the sheet before reinserting, so a resend replaces data instead of adding to it.
 * InserOrderAndCost also keeps one order-result row per sheet, which later calls read back to
 * answer a repeat without charging again.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 单据相关
        /// <summary>
        /// 获取退货单详细信息
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReturnInfoResp>> GetDeliveryReturnInfo(MaPrGetDeliveryReturnInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetDeliveryReturnInfoResp>>();
            try
            {
                // Only SheetNo is taken from the request; the detail list comes back as returned
                // by the data layer.
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReturnInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                // "-9" is the code this file uses for unexpected exceptions; the caller sees the
                // raw exception message.
                return rm.Fail("-9", e.Message);
            }
        }

        /// <summary>
        /// 退货所有单据
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReturnListResp>> GetDeliveryReturnList(MaPrGetDeliveryReturnListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetDeliveryReturnListResp>>();
            try
            {
                // The list query filters by date range, operator and branch, while
                // GetDeliveryReturnOrilist below passes no branch.
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReturnList(req.BeginDate, req.EndDate, req.OperId, req.BranchNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }

        /// <summary>
        /// 退货获取为原单
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReturnOrilistResp>> GetDeliveryReturnOrilist(MaPrGetDeliveryReturnOrilistReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetDeliveryReturnOrilistResp>>();
            try
            {
                // Takes only dates and operator, so its results are not limited to one branch.
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReturnOriList(req.BeginDate, req.EndDate, req.OperId));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 折扣送货商品回收
        /// <summary>
        /// 获取商品详细信息
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReturnReceivingInfoResp>> GetDeliveryReturnReceivingInfo(MaPrGetDeliveryReturnReceivingInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetDeliveryReturnReceivingInfoResp>>();
            try
            {
                // Looks up the recovery sheet's goods by SheetNo alone.
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReturnReceivingInfo(req.SheetNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }

        /// <summary>
        /// 获取折扣送货商品回收单据
        /// </summary>
        public ReturnModel<List<MaPrGetDeliveryReturnReceivingListResp>> GetDeliveryReturnReceivingList(MaPrGetDeliveryReturnReceivingListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetDeliveryReturnReceivingListResp>>();
            try
            {
                return CommonDealReturnModel.Success(rm, _salesDI.GetDeliveryReturnReceivingList(req.BeginDate, req.EndDate, req.OperId, req.BranchNo));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }

        /// <summary>
        /// 保存折扣送货商品回收
        /// </summary>
        public ReturnModel<MaPrInsertDeliveryReturnReceivingResp> InsertDeliveryReturnReceiving(MaPrInsertDeliveryReturnReceivingReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<MaPrInsertDeliveryReturnReceivingResp>();
            // The lock object is looked up by the master sheet number and carries an ExpireDate
            // used as a short repeat-save window.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            // Entering the monitor makes saves that get the same lock object run one after
            // another.
            Monitor.Enter(lockobj);
            // ExpireDate is nullable, so a null value compares false here; only a window that is
            // set and not yet passed rejects the save.
            if (lockobj.ExpireDate >= DateTime.Now)
            {
                return rm.Fail("-9", "3s内不能重复保存");
            }
            // Opens a 3-second window, e.g. a save at 10:00:00 sets it to 10:00:03.
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                // A non-null result means the sheet has already produced a document; its number is
                // in Memo and is returned with code "-31" so the caller can show it.
                UpFlagStatusResp upFlagStatusResp = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_delivery_return_receiving_master");
                if (upFlagStatusResp != null)
                {
                    return rm.Fail("-31", "单据已生成，单号" + upFlagStatusResp.Memo + "，请确认", new MaPrInsertDeliveryReturnReceivingResp() { SheetNo = upFlagStatusResp.Memo, });
                }
                // Removing the old master row first lets a resend of the same sheet replace it
                // rather than fail or duplicate.
                _cyravanDI.DeleteRowByColumn("ma_t_delivery_return_receiving_master", "sheetNo", req.Master.SheetNo);
                //保存多个表数据
                _salesDI.InsertDeliveryReturnReceivingMaster(req.Master);
                // Detail rows are deleted and reinserted only when the request has details; with a
                // null or empty Detail, any detail rows already stored for the sheet stay as they
                // were.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _cyravanDI.DeleteRowByColumn("ma_t_delivery_return_receiving_detail", "sheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        _salesDI.InsertDeliveryReturnReceivingDetail(item);
                    }
                }
                // The final call with the sheet number returns rows; the first one becomes the
                // response, or null if none came back.
                return CommonDealReturnModel.Success(rm, _salesDI.InsertDeliveryReturnReceiving(req.Master.SheetNo)?.FirstOrDefault());
            }
            catch (System.Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
            finally
            {
                // Clearing the window before releasing the monitor lets the next save of this
                // sheet go ahead.
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }
        }

        /// <summary>
        /// 退货单据审核操作
        /// </summary>
        public ReturnModel<string> ApproveDeliveryReturn(MaPrApproveDeliveryReturnReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<string>();
            try
            {
                // Whatever ApproveDeliveryReturn returns is sent back as its string form.
                return CommonDealReturnModel.Success(rm, _salesDI.ApproveDeliveryReturn(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }

        /// <summary>
        /// 折扣送货商品回收单据审核操作
        /// </summary>
        public ReturnModel<string> ApproveDeliveryReturnReceiving(MaPrApproveDeliveryReturnReceivingReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<string>();
            try
            {
                // Same pattern as ApproveDeliveryReturn, for recovery sheets.
                return CommonDealReturnModel.Success(rm, _salesDI.ApproveDeliveryReturnReceiving(req.OperId, req.SheetNo).ToString());
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 开单扣款
        /// <summary>
        /// Charges the member first, then writes the sale, storing the outcome per sheet so a
        /// repeated call returns the stored result instead of charging twice.
        /// </summary>
        public ReturnModel<MaPrInsertPosSaleReResp> InserOrderAndCost(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<MaPrInsertPosSaleReResp>();
            // Any null along the chain gives a null sheet number, which is rejected with "-16"
            // before a lock is taken.
            string sheetNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;
            if (string.IsNullOrEmpty(sheetNo))
            {
                return rm.Fail("-16", "SheetNo参数不能为空");
            }
            var lockobj = LockHelper.GetLock(sheetNo);
            Monitor.Enter(lockobj);
            // Records whether the deduction went through, so the catch block knows whether to
            // store a charged-but-not-billed result.
            bool costPaid = false;
            try
            {
                // A stored result for this sheet means an earlier call already finished; it is
                // answered from the stored row without charging.
                var order = _salesDI.GetOrderResult(sheetNo)?.FirstOrDefault();
                if (order != null)
                {
                    // Ret "0" marks a stored failure; the stored fields go back with "-16". Failed
                    // deductions are also stored with Ret "0", so a retry of the same sheet
                    // returns that failure instead of charging again.
                    if (order.Ret == "0")
                    {
                        return rm.Fail("-16", order.Msg, new MaPrInsertPosSaleReResp()
                        {
                            FlowNo = order.FlowNo,
                            Ret = order.Ret,
                            Msg = order.Msg,
                            NewJf = order.NewJf,
                            TotalJf = order.TotalJf,
                            VipNo = order.VipNo,
                        });
                    }
                    // Any other stored Ret is answered as success with a message saying the call
                    // already succeeded.
                    return CommonDealReturnModel.Success(rm, new MaPrInsertPosSaleReResp()
                    {
                        FlowNo = order.FlowNo,
                        Ret = order.Ret,
                        Msg = order.Msg,
                        NewJf = order.NewJf,
                        TotalJf = order.TotalJf,
                        VipNo = order.VipNo,
                    }, 1, 0, "接口已经调用成功，不能再次调用");
                }
                
                req.MaPrInsertVipCostModel.SaleWay = "A";
                // Item1 is the deduction's success flag and Item2 its message, which becomes the
                // failure text when Item1 is false.
                var costAndPayResult = _personDI.InsertVipCost<string>(req.MaPrInsertVipCostModel, req.MaPrInsertVipCostList, null, null);
                SysLogHelper.Debug(_sysLogChannel, "CYRAVAN:InserOrderAndCost:", "扣款response:" + JsonHelper.ToJsonStr(costAndPayResult));
                //开单
                if (costAndPayResult.Item1)
                {
                    costPaid = true;
                    // The three sale tables are cleared for this sheet before inserting, so a
                    // rerun after a partial write does not leave duplicate rows.
                    _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", sheetNo);
                    _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", sheetNo);
                    _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", sheetNo);

                    _salesDI.InsertSalessMaster(req.MaPrInsertPosSaleModel.SalesMaster);
                    //保存多个表数据
                    if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                    {
                        foreach (var item in req.MaPrInsertPosSaleModel.SalesDetail)
                        {
                            _salesDI.InsertSalessDetail(item);
                        }
                    }
                    //更新数据库表payss_detail并修改其中的vip_tradeno与deduct_jf
                    if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                    {
                        foreach (var item in req.MaPrInsertPosSaleModel.SalesPayDetail)
                        {
                            // Point-payment rows ("积分支付") take the deducted points from the master
                            // and use the member number as their trade number before being saved.
                            if (!string.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                            {
                                item.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                                item.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                            }
                            _salesDI.InsertPayssDetail(item);
                        }
                    }
                    // InsertSaleRe fills six outputs in a fixed order: flow number, member number,
                    // new points, total points, Ret and message. The indexes below depend on that
                    // order.
                    object[] outValues = new object[6];
                    _salesDI.InsertSaleRe(req.MaPrInsertPosSaleModel.SalesMaster.SheetNo, ref outValues);

                    // Delete then insert keeps a single result row per sheet for the check at the
                    // top of this method.
                    _salesDI.DeleteOrderResult(sheetNo);
                    _salesDI.InsertOrderResult(new PosTOrderResultResp
                    {
                        SheetNo = sheetNo,
                        FlowNo = outValues[0]?.ToString(),
                        VipNo = outValues[1]?.ToString(),
                        NewJf = outValues[2]?.ToString(),
                        TotalJf = outValues[3]?.ToString(),
                        Ret = outValues[4]?.ToString(),
                        Msg = outValues[5]?.ToString(),
                    });

                    var o = new MaPrInsertPosSaleReResp();
                    o.FlowNo = outValues[0]?.ToString();
                    o.VipNo = outValues[1]?.ToString();
                    o.NewJf = outValues[2]?.ToString();
                    o.TotalJf = outValues[3]?.ToString();
                    o.Ret = outValues[4]?.ToString();
                    o.Msg = outValues[5]?.ToString();
                    // Ret "0" here means the sale failed after the deduction succeeded, and the
                    // message says so.
                    if (o.Ret == "0")
                    {
                        return rm.Fail("-16", "开单失败，扣款成功" + o.Msg, o);
                    }
                    return CommonDealReturnModel.Success(rm, o, 1, 0, "成功");
                }
                else
                {
                    // Builds the same six-value layout for a failed deduction: empty fields, Ret
                    // "0" and the deduction message.
                    object[] outValues = new object[] { "", "", "", "", "0", costAndPayResult.Item2 };
                    _salesDI.DeleteOrderResult(sheetNo);
                    _salesDI.InsertOrderResult(new PosTOrderResultResp
                    {
                        SheetNo = sheetNo,
                        FlowNo = outValues[0]?.ToString(),
                        VipNo = outValues[1]?.ToString(),
                        NewJf = outValues[2]?.ToString(),
                        TotalJf = outValues[3]?.ToString(),
                        Ret = outValues[4]?.ToString(),
                        Msg = outValues[5]?.ToString(),
                    });
                    // No sale rows are written on this path because the member was not charged.
                    return rm.Fail("-16", costAndPayResult.Item2);
                }

            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                // A result is stored only if the charge went through, so a retry is not charged a
                // second time.
                if (costPaid)
                {
                    // A nested try keeps an error while storing the result from replacing the
                    // original exception, which is still logged and returned.
                    try
                    {
                        _salesDI.DeleteOrderResult(sheetNo);
                        _salesDI.InsertOrderResult(new PosTOrderResultResp
                        {
                            SheetNo = sheetNo,
                            FlowNo = "",
                            VipNo = "",
                            NewJf = "",
                            TotalJf = "",
                            Ret = "0",
                            Msg = "开单失败，扣款成功" + e.Message,
                        });
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
                return rm.Fail("-9", "开单失败，扣款成功" + e.Message);
            }
            finally
            {
                Monitor.Exit(LockHelper.GetLock(sheetNo));
            }
        }
        /// <summary>
        /// 电子小票
        /// </summary>
        public ReturnModel<DataSet> GetOrderDetail(OrderShareReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataSet>();
            try
            {
                // The e-receipt uses the same GetBillShare query, keyed by OrderNo, and returns
                // every table it produced.
                DataSet dataSet = this._salesDI.GetBillShare(req.OrderNo);
                return CommonDealReturnModel.Success(rm, dataSet);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }

        public ReturnModel<object> GetBillShare(GetBillShareReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<object>();
            try
            {
                DataSet dataSet = this._salesDI.GetBillShare(req.SheetNo);
                // Table 0 is treated as the bill head and table 1 as its items; a null DataSet
                // gives null for both.
                DataTable headTable = dataSet?.Tables[0];
                // Only the head table's first row is turned into a JObject, so the head is sent as
                // a single object and not as an array.
                JObject head = headTable == null ? null : JsonHelper.FirstOrDefaultToJObject(headTable);
                return CommonDealReturnModel.Success(rm, new
                {
                    head,
                    items = dataSet?.Tables[1],
                });
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 打印
        /// <summary>
        /// 条码打印获取数据
        /// </summary>
        public ReturnModel<DataTable> GetItemPrintData(MaPrItemPrintReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // The timestamp format gives an 18-digit id (4+2+2+2+2+2+4 digits) that links the
                // inserted print rows to the query that follows.
                req.FlowId = DateTime.Now.ToString("yyyyMMddHHmmssffff");
                // Rows are stored only when items were sent; a null Items list throws here and is
                // returned as "-9".
                if (req.Items.Any())
                {
                    this._basisDI.InsertPrintData(req);
                }
                DataSet dataSet = this._basisDI.GetItemPrintData(req);
                // Only the first table of the result is returned.
                return CommonDealReturnModel.Success(rm, dataSet.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }


        /// <summary>
        /// 条码打印获取的打印列
        /// </summary>
        public ReturnModel<List<MaPrItemPrintResp>> GetItemPrintColumn(ItemPrintColumnReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrItemPrintResp>>();
            try
            {
                // The request is passed through whole to the column query.
                return CommonDealReturnModel.Success(rm, _basisDI.GetItemPrintColumn(req));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 获取购物车基本信息
        /// <summary>
        /// 获取购物车基本信息
        /// </summary>
        /// <returns></returns>
        public ReturnModel<DataTable> GetShoppingCartList(ShoppingCartReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rm = new ReturnModel<DataTable>();
            try
            {
                DataSet dset = _basisDI.GetShoppingCartList(req);

                // A null DataSet gives a success carrying a null table, not a failure.
                return CommonDealReturnModel.Success(rm, dset?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 日结获取批次统计信息
        /// <summary>
        /// 日结获取批次统计信息
        /// </summary>
        /// <returns></returns>
        public ReturnModel<DataTable> GetOperBatchSum(GetOperBatchSumReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rm = new ReturnModel<DataTable>();
            try
            {
                // Batch totals are looked up by branch, operation date and operator.
                DataSet ds = _personDI.GetOperBatchSum(req.BranchId, req.OperDate, req.OperId);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion

        #region 日结获取收银员日结状态列表
        /// <summary>
        /// 日结获取收银员日结状态列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<DataTable> GetOperBatchsumCashierList(GetOperBatchsumCashierListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rm = new ReturnModel<DataTable>();
            try
            {
                // ShowAll is passed straight to the query; only the first result table is
                // returned.
                DataSet ds = _personDI.GetOperBatchsumCashierList(req.BranchId, req.OperId, req.ShowAll);

                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception e)
            {
                SysLogHelper.Error(_sysLogChannel, e);
                return rm.Fail("-9", e.Message);
            }
        }
        #endregion
    }
}
