/*
 * Posts point-of-sale sales for member and non-member customers and wraps several sales,
 * ticket-payment, item-supplier and download-stamp queries in the shared ReturnModel envelope.
 * PayOrder2ZT checks a stored per-sheet order result to avoid posting twice, pre-pays member and
 * shop cards through a ZhongTaiBI instance, submits the pre-payment, consumes coupons and uploads
 * points. It then replaces the sheet's master, detail and pay rows, runs InsertSaleRe and stores
 * that call's six-value outcome as the new order result, which a later call for the same sheet
 * replays. InsertFlowDataYouShu stores a sale the same way but skips card payment and point
 * upload. The remaining methods each make one data-layer call, returning "-9" when an exception is
 * caught and "-16" when the business logic rejects the request.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.ZhongTai;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 中台销售会员消费支付
        /// </summary>
        ///  isWcfDuplex 双向Wcf通讯
        private ReturnModel<MaPrInsertPosSaleReResp> PayOrder2ZT(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertPosSaleReResp> returnValue = new ReturnModel<MaPrInsertPosSaleReResp>();
            try
            {
                // vip_no decides whether the member payment branch runs. The null-conditional
                // chain yields null instead of throwing when the model or master is missing.
                string vip_no = req?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo;
                string sheetNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;

                // sheetNo is the key for every later delete, insert and order-result lookup, so an
                // empty value is rejected before any side effect. A missing model also ends here,
                // because sheetNo is then null.
                if (string.IsNullOrEmpty(sheetNo))
                {
                    return CommonDealReturnModel.Fail(returnValue, "-16", "SheetNo参数不能为空");
                }

                // Safe to dereference here: a non-empty sheetNo proves the model and SalesMaster
                // exist.
                MaTSalessMasterReq saleMaster = req.MaPrInsertPosSaleModel.SalesMaster;
                // 中台会员支付
                ZhongTai.ZhongTaiBI instranceZT = ObjectFactoryHelper<BI.ZhongTai.ZhongTaiBI>.GetInstrance(this._sysLogChannel);


                // 会员尾款支付
                if (!string.IsNullOrWhiteSpace(vip_no) && req.Sig != "修复")
                {
                    // The stored order result for this sheet is the repeat-call guard. If one
                    // exists, the earlier outcome is replayed and no card is charged again.
                    List<PosTOrderResultResp> orderResultResponses = _salesDI.GetOrderResult(req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo);
                    var tempOrderResult = orderResultResponses?.FirstOrDefault();
                    if (tempOrderResult != null)
                    {
                        var resp = new MaPrInsertPosSaleReResp
                        {
                            FlowNo = tempOrderResult.FlowNo,
                            Ret = tempOrderResult.Ret,
                            Msg = tempOrderResult.Msg,
                            NewJf = tempOrderResult.NewJf,
                            TotalJf = tempOrderResult.TotalJf,
                            VipNo = tempOrderResult.VipNo
                        };

                        // Ret "0" is treated as failure throughout this method (see also the check
                        // after InsertSaleRe), so a stored failure is returned as "-16" with its
                        // saved message.
                        if (tempOrderResult.Ret == "0")
                        {
                            return CommonDealReturnModel.Fail(returnValue, "-16", tempOrderResult.Msg, resp);
                        }

                        // Any other stored Ret is returned as success, with the stored figures and
                        // a message that the call already succeeded.
                        return CommonDealReturnModel.Success(returnValue, resp, 1, 0, "接口已经调用成功，不能再次调用");
                    }

                    #region 积分支付 暂时不支持中台的版本

                    // A member sale that contains a points payment line is rejected before any
                    // card is charged.
                    if (req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")))
                    {
                        return CommonDealReturnModel.Fail(returnValue, "-16", "中台版的会员未对接积分支付");
                    }
                    #endregion

                    #region 会员卡的预支付

                    // Running total in cents of all positive card amounts. A value above zero
                    // later triggers the submit step.
                    int vipPayMoney = 0;
                    // Contains, not Equals, so any pay name that includes the member-card term is
                    // selected, shop cards included; CardSource then separates the two kinds.
                    List<MaTPayssDetailReq> vipPayDetails = req.MaPrInsertPosSaleModel.SalesPayDetail?.Where(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Contains("会员卡"))?.ToList();
                    if (vipPayDetails != null && vipPayDetails.Count > 0)
                    {
                        for (int i = 0; i < vipPayDetails.Count; i++)
                        {
                            MaTPayssDetailReq tempVipPayDetail = vipPayDetails[i];
                            // Lines with zero or negative amounts are skipped: they are not
                            // pre-paid and do not count toward vipPayMoney.
                            if (tempVipPayDetail != null && tempVipPayDetail.PayAmt > 0)
                            {
                                //中台会员付款金额处理
                                int tempPay = (int)(tempVipPayDetail.PayAmt * 100);
                                // The cast truncates toward zero. For example, PayAmt 12.345
                                // becomes 1234.5 and is stored as 1234 cents.
                                vipPayMoney += tempPay;

                                Tuple<bool, string> tempRet;
                                //购物卡支付
                                if (tempVipPayDetail.CardSource == "1")
                                {
                                    // This marker is saved with the pay row when the pay details
                                    // are inserted further down.
                                    tempVipPayDetail.DeductJf = "购物卡";

                                    // The loop index i is passed as the sequence value, so each
                                    // card line within one sheet gets its own number. A false
                                    // Item1 stops the sale with the returned message before the
                                    // submit step runs.
                                    tempRet = instranceZT.ZhongTaiEntityShopCardPrePay(tempVipPayDetail.vip_no, tempVipPayDetail.userId, tempPay, sheetNo, saleMaster.BranchNo, saleMaster.CashierNo, i.ToString());
                                    if (!tempRet.Item1)
                                    {
                                        return CommonDealReturnModel.Fail(returnValue, "-16", $"购物卡{tempVipPayDetail.vip_no}支付失败:{tempRet.Item2}");
                                    }
                                }
                                else //会员卡支付
                                {
                                    // The stored ZTPwd is decrypted first. A blank result selects
                                    // mode 2 in the call below, and any other result selects mode
                                    // 1 and passes the password.
                                    string pwd = EncryptHelper2.DecryptDES(tempVipPayDetail.ZTPwd, "DES_KEY_");
                                    // The member pre-pay identifies the card by userId and passes
                                    // an empty first argument, unlike the shop-card branch, which
                                    // passes vip_no.
                                    tempRet = instranceZT.ZhongTaiVipPrePay("", tempVipPayDetail.userId, tempPay, sheetNo, saleMaster.BranchNo, saleMaster.CashierNo, i.ToString(), 0, string.IsNullOrWhiteSpace(pwd) ? 2 : 1, pwd); ;
                                    if (!tempRet.Item1)
                                    {
                                        return CommonDealReturnModel.Fail(returnValue, "-16", $"会员卡{tempVipPayDetail.vip_no}支付失败:{tempRet.Item2}");
                                    }
                                }

                            }
                        }
                    }

                    // Submit runs only when at least one card line was pre-paid with a positive
                    // amount.
                    if (vipPayMoney > 0)
                    {
                        try
                        {
                            // One submit per sheet confirms all the pre-pays made in the loop
                            // above.
                            Tuple<bool, string> tempRet = instranceZT.ZhongTaiVipPrePaySubmit(saleMaster.SheetNo);
                            if (!tempRet.Item1)
                            {
                                // This array uses the same six-slot layout that InsertSaleRe
                                // fills: flow no, vip no, new points, total points, Ret, Msg. Ret
                                // "0" marks the attempt as failed.
                                var rets = new object[] { "", "", "", "", "0", tempRet.Item2 };

                                // Delete-then-insert keeps at most one order-result row per sheet.
                                // A later call then hits the replay check and gets this failure
                                // back instead of paying again.
                                _salesDI.DeleteOrderResult(sheetNo);
                                _salesDI.InsertOrderResult(new PosTOrderResultResp
                                {
                                    SheetNo = sheetNo,
                                    FlowNo = rets[0]?.ToString(),
                                    VipNo = rets[1]?.ToString(),
                                    NewJf = rets[2]?.ToString(),
                                    TotalJf = rets[3]?.ToString(),
                                    Ret = rets[4]?.ToString(),
                                    Msg = rets[5]?.ToString(),
                                });

                                // A submit that returns false is reported as "-9" with the submit
                                // message and Ret "0".
                                return CommonDealReturnModel.Fail(returnValue, "-9", tempRet.Item2, new MaPrInsertPosSaleReResp
                                {
                                    Ret = rets[4].ToString(),
                                    Msg = tempRet.Item2
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Runs only when the submit call throws, not when it returns false. A
                            // background task makes up to three rounds, 10 seconds apart. In each
                            // round it calls the refund task once per card line index, passing the
                            // full cent total, the round number and the line index.
                            Task.Factory.StartNew(() =>
                            {
                                //退款请求失败，重复退款3次（每次时间间隔10秒开启新线程执行）
                                for (int i = 0; i < 3; i++)
                                {
                                    // The wait comes before each attempt, so the first refund try
                                    // starts about 10 seconds after the exception.
                                    System.Threading.Thread.Sleep(10000);
                                    for (int j = 0; j < vipPayDetails.Count; j++)
                                    {
                                        bool isOk = instranceZT.ZhongTaiVipPrePayReturnMoneyTask(sheetNo, vipPayMoney, i, j.ToString(), saleMaster.BranchNo, saleMaster.CashierNo);
                                        // Only a success on the last line index ends the task
                                        // early. Otherwise it keeps going until all three rounds
                                        // have run.
                                        if (isOk && j == vipPayDetails.Count - 1)
                                        {
                                            return;
                                        }
                                    }
                                }
                            });
                            // The rethrow reaches the outer catch, which logs it and returns "-9".
                            // The refund task keeps running after the method has returned.
                            throw ex;
                        }
                    }

                    #endregion

                }

                #region 中台优惠券、用于积分

                // Coupon consumption runs for every sale, including non-member sales and calls
                // carrying the repair signature.
                instranceZT.ZhongTaiConsumeCouponCYRAVAN(req.MaPrInsertPosSaleModel.SalesPayDetail, saleMaster);

                #endregion

                #region 积分上传

                // Without a member number, a success tuple with a null payload stands in for the
                // upload result, so the point fields below fall back to zero.
                Tuple<bool, string, UploadOrderRespose> tempPoint = string.IsNullOrWhiteSpace(req?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo) ? new Tuple<bool, string, UploadOrderRespose>(true, "", null) : instranceZT.ZhongTaiOrderUploadCYRAVAN(req,
                    saleMaster.SheetNo, saleMaster.userId, saleMaster.CashierNo);
                // When there is no upload payload, the null-conditional yields null and
                // Convert.ToInt32(null) gives 0, so the stored master records NewJf 0.
                req.MaPrInsertPosSaleModel.SalesMaster.NewJf = Convert.ToInt32(tempPoint.Item3?.integral);
                #endregion

                // Removing any existing rows for this sheet from all three tables lets a repeated
                // post, such as a repair call, replace the sale instead of duplicating it.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", sheetNo);
                // The master row is written first, before its detail and payment rows.
                _salesDI.InsertSalessMaster(req.MaPrInsertPosSaleModel.SalesMaster);

                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var detail in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(detail);
                    }
                }

                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var detail in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        // A points payment line copies the master's DeductJf and uses the member
                        // number as TradeNo. For member sales this case only gets past the earlier
                        // rejection when the repair signature skipped that check.
                        if (!string.IsNullOrWhiteSpace(detail.PayName) && detail.PayName.Equals("积分支付"))
                        {
                            detail.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            detail.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }

                        _salesDI.InsertPayssDetail(detail);
                    }
                }

                object[] tempResult = new object[6];
                // InsertSaleRe fills the six slots by ref. Each slot is read with ?. and so
                // becomes null when left unset.
                _salesDI.InsertSaleRe(sheetNo, ref tempResult);

                // The outcome is cached per sheet, so a repeat call for this sheet is answered by
                // the replay check at the top of the method.
                _salesDI.DeleteOrderResult(sheetNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp
                {
                    SheetNo = sheetNo,
                    FlowNo = tempResult[0]?.ToString(),
                    VipNo = tempResult[1]?.ToString(),
                    NewJf = tempResult[2]?.ToString(),
                    TotalJf = tempResult[3]?.ToString(),
                    Ret = tempResult[4]?.ToString(),
                    Msg = tempResult[5]?.ToString(),
                });

                var result = new MaPrInsertPosSaleReResp();
                result.FlowNo = tempResult[0]?.ToString();
                result.VipNo = tempResult[1]?.ToString();
                result.NewJf = tempResult[2]?.ToString();
                result.TotalJf = tempResult[3]?.ToString();
                result.Ret = tempResult[4]?.ToString();
                result.Msg = tempResult[5]?.ToString();

                // Ret "0" from InsertSaleRe is reported as "-16", even though the rows are already
                // stored and the order result is already cached.
                if (result.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(returnValue, "-16", result.Msg, result);
                }

                // Success puts result into returnValue.Data. The lines below then overwrite some
                // of its fields.
                CommonDealReturnModel.Success(returnValue, result, 1, 0, "成功");

                // The member number from the request replaces the one InsertSaleRe returned.
                returnValue.Data.VipNo = saleMaster.VipNo;
                // 记录积分
                if (tempPoint?.Item3 != null)
                {
                    // When the point upload returned a payload, its figures replace the point
                    // values InsertSaleRe gave.
                    returnValue.Data.NewJf = tempPoint.Item3.integral.ToString();
                    returnValue.Data.TotalJf = tempPoint.Item3.totalIntegral.ToString();
                    returnValue.Data.deservedIntegral = tempPoint.Item3.deservedIntegral.ToString();
                    returnValue.Data.overIntegralLimit = tempPoint.Item3.overIntegralLimit.ToString();
                }
                else
                {
                    // Without an upload payload, as for non-member sales, all four point fields
                    // are reported as "0".
                    returnValue.Data.NewJf = "0";
                    returnValue.Data.TotalJf = "0";
                    returnValue.Data.deservedIntegral = "0";
                    returnValue.Data.overIntegralLimit = "0";
                }

                return returnValue;

            }
            catch (Exception ex)
            {
                // Catches everything not handled earlier, including the submit rethrow, and logs
                // it before returning "-9".
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }


        /// <summary>
        /// 中台销售会员消费支付
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        private ReturnModel<MaPrInsertPosSaleReResp> InsertFlowDataYouShu(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            // The full request is logged as JSON before any validation.
            SysLogHelper.Info(this._sysLogChannel, "InsertFlowDataYouShu", JsonHelper.ToJsonStr(req));

            ReturnModel<MaPrInsertPosSaleReResp> returnValue = new ReturnModel<MaPrInsertPosSaleReResp>();
            try
            {

                string vip_no = req?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo;
                string sheetNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;

                if (string.IsNullOrEmpty(sheetNo))
                {
                    return CommonDealReturnModel.Fail(returnValue, "-16", "SheetNo参数不能为空");
                }

                MaTSalessMasterReq saleMaster = req.MaPrInsertPosSaleModel.SalesMaster;

                // 中台会员支付
                ZhongTai.ZhongTaiBI instranceZT = ObjectFactoryHelper<BI.ZhongTai.ZhongTaiBI>.GetInstrance(this._sysLogChannel);


                // 会员尾款支付
                if (!string.IsNullOrWhiteSpace(vip_no) && req.Sig != "修复")
                {
                    // Same replay guard as in PayOrder2ZT: a stored order result for the sheet is
                    // returned instead of storing the sale again.
                    List<PosTOrderResultResp> orderResultResponses = _salesDI.GetOrderResult(req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo);
                    var tempOrderResult = orderResultResponses?.FirstOrDefault();
                    if (tempOrderResult != null)
                    {                        
                        var resp = new MaPrInsertPosSaleReResp
                        {
                            FlowNo = tempOrderResult.FlowNo,
                            Ret = tempOrderResult.Ret,
                            Msg = tempOrderResult.Msg,
                            NewJf = tempOrderResult.NewJf,
                            TotalJf = tempOrderResult.TotalJf,
                            VipNo = tempOrderResult.VipNo
                        };

                        if (tempOrderResult.Ret == "0")
                        {
                            return CommonDealReturnModel.Fail(returnValue, "-16", tempOrderResult.Msg, resp);
                        }

                        return CommonDealReturnModel.Success(returnValue, resp, 1, 0, "接口已经调用成功，不能再次调用");
                    }

                    #region 积分支付 暂时不支持中台的版本

                    // Member sales with a points payment line are rejected here too, even though
                    // this method charges no card.
                    if (req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")))
                    {
                        return CommonDealReturnModel.Fail(returnValue, "-16", "中台版的会员未对接积分支付");
                    }
                    #endregion
                }

                // NewJf stays the value the request sent, normalised through Convert.ToInt32,
                // because this method uploads no points. A null becomes 0.
                req.MaPrInsertPosSaleModel.SalesMaster.NewJf = Convert.ToInt32(req?.MaPrInsertPosSaleModel?.SalesMaster?.NewJf);
                // As in PayOrder2ZT, old rows for the sheet are cleared so the insert replaces the
                // sale rather than duplicating it.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", sheetNo);
                _salesDI.InsertSalessMaster(req.MaPrInsertPosSaleModel.SalesMaster);

                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var detail in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(detail);
                    }
                }

                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var detail in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        if (!string.IsNullOrWhiteSpace(detail.PayName) && detail.PayName.Equals("积分支付"))
                        {
                            detail.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            detail.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }

                        _salesDI.InsertPayssDetail(detail);
                    }
                }

                object[] tempResult = new object[6];
                // The same six-slot ref result as in PayOrder2ZT, which is cached below so repeat
                // calls replay it.
                _salesDI.InsertSaleRe(sheetNo, ref tempResult);

                _salesDI.DeleteOrderResult(sheetNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp
                {
                    SheetNo = sheetNo,
                    FlowNo = tempResult[0]?.ToString(),
                    VipNo = tempResult[1]?.ToString(),
                    NewJf = tempResult[2]?.ToString(),
                    TotalJf = tempResult[3]?.ToString(),
                    Ret = tempResult[4]?.ToString(),
                    Msg = tempResult[5]?.ToString(),
                });

                var result = new MaPrInsertPosSaleReResp();
                result.FlowNo = tempResult[0]?.ToString();
                result.VipNo = tempResult[1]?.ToString();
                result.NewJf = tempResult[2]?.ToString();
                result.TotalJf = tempResult[3]?.ToString();
                result.Ret = tempResult[4]?.ToString();
                result.Msg = tempResult[5]?.ToString();

                if (result.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(returnValue, "-16", result.Msg, result);
                }

                CommonDealReturnModel.Success(returnValue, result, 1, 0, "成功");

                returnValue.Data.VipNo = saleMaster.VipNo;
                // 记录积分

                returnValue.Data.NewJf = req?.MaPrInsertPosSaleModel?.SalesMaster?.NewJf.ToString();
                // With no point upload in this method, total, deserved and over-limit points are
                // always reported as "0".
                returnValue.Data.TotalJf = "0";
                returnValue.Data.deservedIntegral = "0";
                returnValue.Data.overIntegralLimit = "0";

                return returnValue;

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }

        /// <summary>
        /// Only the first table of the returned DataSet is sent back; any further tables are
        /// dropped.
        /// </summary>
        public ReturnModel<DataTable> GetReturnBill(GetReturnBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> returnValue = new ReturnModel<DataTable>();
            try
            {
                DataSet result = _salesDI.GetReturnBill(req);

                return CommonDealReturnModel.Success(returnValue, result.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }

        public ReturnModel<Object> GetReturnBillDetail(GetReturnBillDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<Object> returnValue = new ReturnModel<Object>();
            try
            {
                DataSet result = _salesDI.GetReturnBillDetail(req);

                // The first two tables become masterList and detailList. A null DataSet gives
                // nulls instead of throwing, but fewer than two tables throws and is reported as
                // "-9".
                return CommonDealReturnModel.Success(returnValue, new
                {
                    masterList = result?.Tables[0],
                    detailList = result?.Tables[1],
                });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }

        public ReturnModel<JObject> GetSaleTicketPay(GetSaleTicketPayReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> returnValue = new ReturnModel<JObject>();
            try
            {
                DataSet result = _salesDI.GetSaleTicketPay(req.SheetNo);

                // Only the first table is passed to the helper, which turns it into the single
                // JObject returned to the caller.
                return CommonDealReturnModel.Success(returnValue, JsonHelper.FirstOrDefaultToJObject(result.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }

        public ReturnModel<DataTable> GetSaleTicketPayBill(GetSaleTicketPayBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> returnValue = new ReturnModel<DataTable>();
            try
            {
                // Returns only the first table, the same way GetReturnBill does.
                DataSet result = _salesDI.GetSaleTicketPayBill(req);

                return CommonDealReturnModel.Success(returnValue, result.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }


        /// <summary>
        /// Records a ticket payment at most once per sheet, with a per-sheet lock around the check
        /// and the insert.
        /// </summary>
        public ReturnModel<string> InsertSaleTicketPay1(InsertSaleTicketPayReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> returnValue = new ReturnModel<string>();

            // The lock is taken before the try block, so the finally that releases it runs only
            // after it was really acquired. Calls for the same sheet run one at a time within this
            // process.
            System.Threading.Monitor.Enter(LockHelper.GetLock(req.SheetNo));
            try
            {
                SalesDI salesDI = _salesDI;
                // Check and insert happen under the same lock, so two concurrent calls for one
                // sheet cannot both insert. The second call gets the "already called" success.
                if (salesDI.IsSaleTicketPayInserted(req.SheetNo))
                {
                    return CommonDealReturnModel.Success(returnValue, null, 1, 0, "接口已经调用成功，不能再次调用");
                }

                salesDI.InsertSaleTicketPayBak(req);

                return CommonDealReturnModel.Success(returnValue, null, 1, 0, "成功");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
            finally
            {
                // GetLock must return the same object for the same sheet number as at entry.
                // Otherwise Monitor.Exit throws because this thread does not own that lock.
                System.Threading.Monitor.Exit(LockHelper.GetLock(req.SheetNo));
            }
        }

        public ReturnModel<string> InsertSaleTicketPay2(InsertSaleTicketPayReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> returnValue = new ReturnModel<string>();
            try
            {
                // With a card id, the payment goes through the member-cost path, and the
                // ticket-pay insert is handed over as a callback. Without one, the insert runs on
                // its own.
                if (!string.IsNullOrWhiteSpace(req.CardId))
                {
                    // SaleWay "A" and the field mapping are fixed here.
                    // GetInsertSaleTicketPayParms and req are passed so InsertVipCost can run the
                    // ticket-pay insert as part of the card deduction.
                    var tuple = _personDI.InsertVipCost(new MaPrInsertVipCostReq
                    {
                        BranchNo = req.BranchNo,
                        CardNo = req.CardId,
                        CashierNo = req.OperId,
                        OrderNo = req.SheetNo,
                        PayAmt = req.PayAmount,
                        EncryptBalance = req.EncryptBalance,
                        SaleWay = "A"
                    }, null, _salesDI.GetInsertSaleTicketPayParms, req);

                    // Item1 gives the outcome and Item2 the failure message, which is returned
                    // with "-16".
                    if (tuple.Item1)
                    {
                        return CommonDealReturnModel.Success(returnValue);
                    }
                    else
                    {
                        return CommonDealReturnModel.Fail(returnValue, "-16", tuple.Item2);
                    }
                }
                else
                {
                    // The same insert routine that the card path receives as a callback, called
                    // directly here with null as its second argument.
                    _salesDI.GetInsertSaleTicketPayParms(req, null);

                    return CommonDealReturnModel.Success(returnValue);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }

        public ReturnModel<DataTable> GetItemSupListNew(GetItemSupListNewReq req, bool isWcfDuplex = false)
        {
            // The query count comes from the customer config: the cloud value for duplex calls,
            // otherwise the middleware value. This read sits outside the try block, so its
            // exceptions reach the caller.
            if (isWcfDuplex)
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            }

            ReturnModel<DataTable> returnValue = new ReturnModel<DataTable>();
            try
            {
                DataSet result = _itemDI.GetItemSupListNew(req);

                return CommonDealReturnModel.Success(returnValue, result.Tables[0]);
            }
            catch (Exception)
            {
                // After any failure the query is retried once with QueryCount 100. The first
                // exception is neither logged nor returned; only a failure of the retry is logged
                // and reported as "-9".
                try
                {
                    req.QueryCount = 100;
                    DataSet result = _itemDI.GetItemSupListNew(req);

                    return CommonDealReturnModel.Success(returnValue, result.Tables[0]);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(this._sysLogChannel, ex);
                    return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
                }
            }
        }

        public ReturnModel<string> GetDownStampNew(GetDownStampNewReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> returnValue = new ReturnModel<string>();
            try
            {

                // The stamp lookup is keyed by table name, branch, template and class id.
                var result = _basisDI.GetDownStampNew(req.TableName, req.BranchNo, req.TemplateNo, req.ClassId);

                // The result is returned as text, so a null result throws here and is reported as
                // "-9".
                return CommonDealReturnModel.Success(returnValue, result.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnValue, "-9", ex.Message);
            }
        }
    }
}
