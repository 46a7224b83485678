/*
 * Handles PDA order upload in two stages, and maps a combined VIP payment and sale request into
 * the outbound request shape. GetReqObj copies the master, payment and detail rows of the incoming
 * model. It then lets GetSaleMasterAmt overwrite the master total for some product codes.
 * UploadFirstRequest and UploadSecondRequest each hold a lock from LockHelper keyed by sheet
 * number, so calls for the same sheet run one at a time. The first stage stores the order in
 * temporary tables unless a backup master row already exists; the second stores more data, pushes
 * the sheet to the ERP, records the outcome, answers repeats from that stored outcome and keeps a
 * channel-scoped cache counter of failed pushes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selrolio.DI.PDA;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA
{
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// Builds the request by null-propagating the master and VIP cost fields, so missing parts
        /// of the input become null and missing totals become 0. oper_date is stamped with the
        /// server's current local time, not a time taken from the input.
        /// </summary>
        private VipPayAndCostRequest GetReqObj( Selrolio.Model.Erp.Cyravan.MaPrVipCostAndPayReq req1)
        {
            VipPayAndCostRequest req = new VipPayAndCostRequest() {
                PosTSalessRequest = new PosTSalessRequest() {
                    salesdetail = new List<PosTSalessDetailRequest>(),
                    salesmaster = new PosTSalessMasterRequest() {
                            branch_no = req1?.MaPrInsertPosSaleModel?.SalesMaster?.BranchNo,
                        cashier_no = req1?.MaPrInsertPosSaleModel?.SalesMaster?.CashierNo,
                        cash_no = req1?.MaPrInsertPosSaleModel?.SalesMaster?.CashNo,
                        memo = req1?.MaPrInsertPosSaleModel?.SalesMaster?.Memo,
                        oper_date = (DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                        sale_amt = (req1 == null || req1.MaPrInsertPosSaleModel == null || 
                                    req1.MaPrInsertPosSaleModel.SalesMaster == null ||
                                    req1.MaPrInsertPosSaleModel.SalesMaster.SaleAmt == null)
                                    ? 0 : req1.MaPrInsertPosSaleModel.SalesMaster.SaleAmt,
                        sale_way = req1?.MaPrInsertPosSaleModel?.SalesMaster?.SaleWay,
                        sheet_no = req1?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo,
                        source_sheetno = req1?.MaPrInsertPosSaleModel?.SalesMaster?.SourceSheetNo,
                        up_flag = req1?.MaPrInsertPosSaleModel?.SalesMaster?.UpFlag,
                        vip_no = req1?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo,
                        userId = req1?.MaPrInsertPosSaleModel?.SalesMaster?.userId
                    },
                    salespaydetail = new List<PosTPayssDetailRequest>(),
                    xq_orderno = req1?.MaPrInsertPosSaleModel?.XqOrderNo,
                    xq_ordertype = req1?.MaPrInsertPosSaleModel?.XqOrderType
                },
                VipPayInfoRequest = new VipPayInfoRequest() {
                    BranchNo = req1?.MaPrInsertVipCostModel?.BranchNo,
                    CardNo = req1?.MaPrInsertVipCostModel?.CardNo,
                    CashierNo = req1?.MaPrInsertVipCostModel?.CashierNo,
                    EncryptBalance = req1?.MaPrInsertVipCostModel?.EncryptBalance,
                    OrderNo = req1?.MaPrInsertVipCostModel?.OrderNo,
                    PayAmt = ((req1 == null || req1.MaPrInsertVipCostModel == null || req1.MaPrInsertVipCostModel.PayAmt == null) ? 0 : req1.MaPrInsertVipCostModel.PayAmt),
                },
                access_token= req1.AccessToken
            };
            #region 转换
            if (req?.PosTSalessRequest?.salesmaster == null || req?.PosTSalessRequest?.salesdetail == null)
            {
                throw new Exception("数据异常");
            }
            // Each payment row is copied field by field, with flow_id sent as an empty string. For
            // product codes "18" and "32", a row with PayWay "E" sends its TradeNo as vip_no;
            // every other row keeps its own vip_no.
            foreach (MaTPayssDetailReq item in req1.MaPrInsertPosSaleModel.SalesPayDetail)
            {
                PosTPayssDetailRequest tem = new PosTPayssDetailRequest() {
                    coin_no = item?.CoinNo,
                    flow_id="",
                    free_flag = item?.FreeFlag,
                    pay_amt = (item == null ? 0 : item.PayAmt),
                    pay_way = item?.PayWay,
                    PlatformDiscountAmount = (item == null ? 0 : item.PlatformDiscountAmount),
                    PlatformDiscountAmountDesc = item?.PlatformDiscountAmountDesc,
                    sell_way = item?.SellWay,
                    sheet_no = item?.SheetNo,
                    ShopAmount = (item == null ? 0 : item.ShopAmount),
                    ShopDiscountAmount = (item == null ? 0 : item.ShopDiscountAmount),
                    ShopDiscountAmountDesc = item?.ShopDiscountAmountDesc,
                    trade_no = item?.TradeNo,
                    UserAmount = (item == null ? 0 : item.UserAmount),
                    vip_no = ( _sysLogChannel.productCode == "18" ||  _sysLogChannel.productCode == "32"   )&& item?.PayWay == "E"  ? item?.TradeNo : item?.vip_no
                };
                req.PosTSalessRequest.salespaydetail.Add(tem);
            }

            // Detail rows are appended in input order, each with an empty flow_id; the promotion,
            // points and discount fields are copied through unchanged.
            foreach (MaTSalessDetailReq item in req1.MaPrInsertPosSaleModel.SalesDetail)
            {
                req.PosTSalessRequest.salesdetail.Add(new PosTSalessDetailRequest() {
                    deduct_rate = (item == null ? 0 : item.DeductRate),
                    flow_id = "",
                    item_clsno = item?.ItemClsno,
                    item_no = item?.ItemNo,
                    item_subno = item?.ItemSubno,
                    res_item = item?.ResItem,
                    sale_amt = (item == null ? 0 : item.SaleAmt),
                    sale_price = (item == null ? 0 : item.SalePrice),
                    sale_qty = (item == null ? 0 : item.SaleQty),
                    sheet_no = item?.SheetNo,
                    source_price = (item == null ? 0 : item.SourcePrice),
                    spec_flag = item?.SpecFlag,
                    spec_flowid = item?.SpecFlowId
                    ,deduct_jf = item.DeductJf
                    ,spec_jf = item.SpecJf
                    ,fpromote_no = item.FpromoteNO
                    ,fpromote2_no = item.Fpromote2NO
                    ,fpromote3_no = item.Fpromote3NO
                    ,ffav_amt = item.FfavAmt
                    ,ffav2_amt = item.Ffav2Amt
                    ,ffav3_amt = item.Ffav3Amt
                    ,couponDeductionMoneyDouble = item.couponDeductionMoneyDouble
                });
            }
            #endregion
            // Runs after the detail list is filled because the total it may compute is the sum of
            // those rows; calling it earlier would sum an empty list and give 0.
            GetSaleMasterAmt(req);
            return req;
        }

        /// <summary>
        /// </summary>
        /// <param name="req"></param>
        private void GetSaleMasterAmt(VipPayAndCostRequest req)
        {
            // With no detail list there is nothing to sum, so the master total from the input is
            // left as it is.
            if (req?.PosTSalessRequest?.salesdetail == null) { return; }
            switch (_sysLogChannel.productCode)
            {
                case "18":
                case "4":
                case "19":
                case "21":
                case "29":
                case "32":
                    // For these product codes the input total is discarded and replaced by the sum
                    // of the detail rows, e.g. rows of 12.50 and 7.50 give 20.00; an empty list
                    // sums to 0. Other codes keep the input total.
                    req.PosTSalessRequest.salesmaster.sale_amt = req.PosTSalessRequest.salesdetail.Sum(r => r.sale_amt);
                    break;
            }
        }

        /// <summary>
        /// PDA上传第一个请求（存临时表）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private ReturnModel<SsPrInsertPosSaleRe> UploadFirstRequest(PosTSalessFirstRequest req)
        {
            ReturnModel<SsPrInsertPosSaleRe> resp = new ReturnModel<SsPrInsertPosSaleRe>() { Data = new SsPrInsertPosSaleRe() };

            // The lock is taken before the try so that finally only releases a lock that was
            // acquired; the release recomputes the key with the same expression.
            Monitor.Enter(LockHelper.GetLock(req?.salesmaster?.sheet_no));
            try
            {
                // Validation runs inside the lock, so a request without a sheet number still
                // enters and leaves the lock before returning code -29.
                if (req == null || req.salesmaster?.sheet_no == null)
                {
                    return CommonDealReturnModel.Fail(resp, "-29", "请求参数SheetNo不能为空");
                }
                SysLogHelper.Info(_sysLogChannel, "PDA:UploadFirstRequest", JsonHelper.ToJsonStr(req));
                // An existing backup master row means this stage already ran for the sheet; the
                // call reports success with ret "1" without inserting again, so repeats are
                // harmless.
                if (_saleOrderDI.IsExistsOrderMasterBak(req?.salesmaster?.sheet_no))
                {
                    return CommonDealReturnModel.Success(resp, new SsPrInsertPosSaleRe { ret = "1" }, null, 0, "接口已经调用成功，不能再次调用");
                }

                var zhongTai = ZhongTaiBI.IsZhongTai(_sysLogChannel);
                _saleOrderDI.InsertTempTableFirstRequest(req, zhongTai);


                return CommonDealReturnModel.Success(resp, new SsPrInsertPosSaleRe { ret = "1" }, null, 0, "成功");
            }
            catch (Exception ex)
            {
                // Any failure, including one from the insert, is logged and returned as code -9
                // with the exception message instead of being rethrown.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message);
            }
            finally
            {
                Monitor.Exit(LockHelper.GetLock(req?.salesmaster?.sheet_no));
            }

        }



        /// <summary>
        /// PDA上传第二个请求
        /// </summary>
        /// <returns></returns>
        private ReturnModel<SsPrInsertPosSaleRe> UploadSecondRequest(PosTSalessRequest req)
        {
            ReturnModel<SsPrInsertPosSaleRe> resp = new ReturnModel<SsPrInsertPosSaleRe>() { Data = new SsPrInsertPosSaleRe() };
            
            // Unlike the first stage, a missing or blank sheet number throws here, before the lock
            // is taken, so the finally block never runs for it.
            if (string.IsNullOrWhiteSpace(req?.salesmaster?.sheet_no))
            {
                throw new Exception("请求单号不能为空");
            }

            // needReCall is true only while PushOrderToErp runs, so the catch block counts push
            // failures but not failures in the result lookup or the temp insert.
            bool needReCall = false;
            Monitor.Enter(LockHelper.GetLock(req?.salesmaster?.sheet_no));
            try
            {
                //接口幂等性验证
                var orderResult = _saleOrderDI.GetOrderResult(req?.salesmaster?.sheet_no);
                // A stored result answers every repeat call: ret "0" replays the stored failure
                // and its fields as code -16, and any other ret reports that the call already
                // succeeded. Nothing is inserted or pushed again.
                if (orderResult != null)
                {
                    if (orderResult.ret == "0")
                    {
                        return CommonDealReturnModel.Fail(resp, "-16", orderResult.msg, new SsPrInsertPosSaleRe
                        {
                            flow_no = orderResult.flow_no,
                            ret = orderResult.ret,
                            msg = orderResult.msg,
                            new_jf = orderResult.new_jf,
                            total_jf = orderResult.total_jf,
                            vip_no = orderResult.vip_no,
                        });
                    }
                    else
                    {
                        return CommonDealReturnModel.Success(resp, new SsPrInsertPosSaleRe { ret = "1" }, null, 0, "接口已经调用成功，不能再次调用");
                    }


                }

                var zhongTai = ZhongTaiBI.IsZhongTai(_sysLogChannel);
                // The temp insert comes before the push, and the push is given only the sheet
                // number.
                _saleOrderDI.InsertTempTableSecondRequest(req, zhongTai);

                needReCall = true;

                var r = _saleOrderDI.PushOrderToErp(req.salesmaster.sheet_no);

                needReCall = false;

                //清空连续转单缓存
                CacheHelper.Set(_sysLogChannel, "totalPushOrderToErpErrorCount", 0, DateTime.Now.AddHours(2));

                // After the push the backup master's up flag is updated and the result is saved
                // below, so later calls with this sheet stop at the stored-result check.
                _saleOrderDI.UpdateOrderMasterBakUpFlag(req.salesmaster.sheet_no);


                _saleOrderDI.InsertOrUpdateOrderResult(new OrderResultResponse()
                {
                    sheet_no = req.salesmaster.sheet_no,
                    flow_no = r.flow_no,
                    vip_no = r.vip_no,
                    new_jf = r.new_jf,
                    total_jf = r.total_jf,
                    ret = r.ret,
                    msg = r.msg,

                });

                // A push that returns ret "0" is still saved, but it is reported as failure code
                // -16 carrying the full push result.
                if (r.ret == "0")
                {
                    return CommonDealReturnModel.Fail(resp, "-16", r.msg, r);
                }
                else
                {
                    return CommonDealReturnModel.Success<SsPrInsertPosSaleRe>(resp, r, null, 0, "成功");
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // A timeout is recognized only from the exception message text, in Chinese or
                // English.
                if (ex.Message.Contains("超时") || ex.Message.Contains("timeout"))
                {
                    // Exists yields null when there are no pay rows, and the == true test treats
                    // that as false. When a pay row with pay_way "D" is present, the response is
                    // marked successful with a message telling the user not to settle the order
                    // again.
                    var boolResult = req?.salespaydetail?.Exists(x => x.pay_way?.Trim() == "D");
                    if (boolResult == true) //有储值支付默认转单成功
                    {
                        resp.Success = true;
                        resp.Message = "会员支付成功但转单超时，请稍后留意erp是否接收到此单，本单无需重新结算";

                    }
                }
                if (needReCall)
                {
                    // Each failure inside the push increments the channel's cached counter, which
                    // a successful push resets to 0. Both writes set a two-hour expiry, so the
                    // count lapses two hours after its last change.
                    var totalPushOrderToErpErrorCount = CacheHelper.Get<int>(_sysLogChannel, "totalPushOrderToErpErrorCount");
                    totalPushOrderToErpErrorCount++;
                    CacheHelper.Set(_sysLogChannel, "totalPushOrderToErpErrorCount", totalPushOrderToErpErrorCount, DateTime.Now.AddHours(2));
                }
                // The catch returns resp rather than rethrowing; the timeout case with a "D" pay
                // row is the only place here that sets Success.
                return resp;
            }
            finally
            {
                // sheet_no is read without null checks here, which holds because a blank sheet
                // number throws before the lock is taken.
                Monitor.Exit(LockHelper.GetLock(req.salesmaster.sheet_no));
            }


        }

    }
}
