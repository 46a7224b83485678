/*
 * Settles and refunds POS sales for the CyravanBI partial class by writing a request's master,
 * detail and pay rows into sales tables keyed by the sheet number. Each write path deletes the
 * existing rows for that sheet first, then inserts the request's rows. Refund2 and PayOrder2 then
 * call InsertSaleRe, which fills six positional output values. Those values are stored with
 * DeleteOrderResult and InsertOrderResult and copied into the response. Refund2 holds a per-sheet
 * Monitor lock and then either refunds each pay line through ZhongTaiBI or records a card refund
 * through InsertVipCostRefund. PayOrder1 writes only to the _bak tables, and PayOrder2 charges
 * member points and card balances before writing the real rows.
 */
using Selrolio.BI.ZhongTai;
using Selrolio.DI.Cyravan;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.ZhongTai;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 会员退款
        /// <summary>
        /// 会员退款
        /// <paramref name="req"/>
        /// </summary>
        /// <returns></returns>
        public ReturnModel<MaPrInsertPosSaleReResp> Refund2(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            // rmodel changes only through explicit Fail or Success calls, so the later StatusNo ==
            // "-100" and Success checks read whatever state the steps above them left.
            ReturnModel<MaPrInsertPosSaleReResp> rmodel = new ReturnModel<MaPrInsertPosSaleReResp>();
            // The null-conditional chain lets a missing request, sale model or master yield a null
            // orderNo, which the empty check below rejects before anything else runs.
            MaTSalessMasterReq salemaster = req?.MaPrInsertPosSaleModel?.SalesMaster;
            string orderNo = salemaster?.SheetNo;
            // Trimming comes before the ZhongTai check, so an AppSheetNo of "  " becomes "" and
            // fails IsNullOrEmpty there.
            if (salemaster != null)
                salemaster.AppSheetNo = salemaster.AppSheetNo?.Trim();
            if (string.IsNullOrEmpty(orderNo))
            {
                return rmodel.Fail("-16", "SheetNo参数不能为空");
            }
            // AppSheetNo is required only for ZhongTai accounts with a member number, because it
            // is the key passed to the ZhongTai refund and upload calls below.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel)  && !string.IsNullOrEmpty(salemaster.VipNo) && string.IsNullOrEmpty(salemaster.AppSheetNo))
            {
                return rmodel.Fail("-16", "AppSheetNo参数不能为空");
            }

            // The lock object comes from LockHelper by sheet number, so two refunds of the same
            // sheet run one at a time. The early returns above never take the lock, and the
            // finally block releases it with the same key.
            Monitor.Enter(LockHelper.GetLock(orderNo));
            try
            {
                #region 删除数据
                // Deleting first makes a repeated refund replace the sheet's master, detail and
                // pay rows instead of adding duplicates.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", orderNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", orderNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", orderNo);
                #endregion

                // salemaster is the request's own master object, so it is inserted with the
                // trimmed AppSheetNo.
                _salesDI.InsertSalessMaster(salemaster);
                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(model);
                    }
                }
                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        // Points-payment lines (pay name exactly "积分支付") are stamped with the
                        // master's DeductJf and with VipNo as TradeNo before insert. PayOrder1 and
                        // PayOrder2 apply the same rule.
                        if (!string.IsNullOrWhiteSpace(model.PayName) && model.PayName.Equals("积分支付"))
                        {
                            model.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            model.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(model);
                    }
                }
                object[] outputParm = new object[6];
                // InsertSaleRe fills the array by position: 0 FlowNo, 1 VipNo, 2 NewJf, 3 TotalJf,
                // 4 Ret, 5 Msg. Both the stored order result and resp rely on this order.
                _salesDI.InsertSaleRe(salemaster.SheetNo, ref outputParm);
                // The stored result for the sheet is cleared before the new one is written, so a
                // repeat call replaces it.
                _salesDI.DeleteOrderResult(orderNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp
                {
                    SheetNo = orderNo,
                    FlowNo = outputParm[0]?.ToString(),
                    VipNo = outputParm[1]?.ToString(),
                    NewJf = outputParm[2]?.ToString(),
                    TotalJf = outputParm[3]?.ToString(),
                    Ret = outputParm[4]?.ToString(),
                    Msg = outputParm[5]?.ToString()
                });
                var resp = new MaPrInsertPosSaleReResp();
                resp.FlowNo = outputParm[0]?.ToString();
                resp.VipNo = outputParm[1]?.ToString();
                resp.NewJf = outputParm[2]?.ToString();
                resp.TotalJf = outputParm[3]?.ToString();
                resp.Ret = outputParm[4]?.ToString();
                resp.Msg = outputParm[5]?.ToString();
                // Ret "0" records a failure without returning. The rows written above stay, and
                // the branches below act only while StatusNo is still "-100".
                if (resp.Ret == "0")
                {
                    rmodel.Fail("-16", "退款失败:" + resp.Msg, resp);
                }
                //当前账套 中台对接
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel) )
                {
                    if (!string.IsNullOrEmpty(salemaster.VipNo))
                    {
                        if (rmodel.StatusNo == "-100")
                        {
                            // The ZhongTai helper is obtained per channel from
                            // ObjectFactoryHelper.
                            ZhongTaiBI zhongTaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);

                            string errMsg = string.Empty;

                            string sucMsg = string.Empty;

                            // Each pay line is refunded on its own, and outcomes collect in sucMsg
                            // and errMsg as entries prefixed with '；'. A failed line does not stop
                            // the remaining lines, and lines whose names match neither branch are
                            // skipped.
                            foreach (MaTPayssDetailReq item in req.MaPrInsertPosSaleModel.SalesPayDetail)
                            {
                                //获取当前支付方式 
                                if (!string.IsNullOrWhiteSpace(item.PayName))
                                {
                                    if (item.PayName.Contains("会员卡"))
                                    {
                                        // The amount becomes an integer in hundredths, and the
                                        // cast truncates toward zero, so 12.345 becomes 1234.
                                        // CardSource "1" is sent as "2", and any other value is
                                        // sent as "1".
                                        Tuple<int, string> fr = zhongTaiBI.ZhongTaiVipPrePayReturnMoney(salemaster.AppSheetNo, (int)(item.PayAmt * 100), "0", salemaster.BranchNo, salemaster.CashierNo, item.vip_no, "1", item.CardSource == "1" ? "2" : "1", item.userId);

                                        if (fr.Item1 == (int)ZhongTaiResponseEnum.SUCCESS)
                                        {
                                            sucMsg += "；退款成功";
                                        }
                                        else
                                            errMsg += $"；退款失败:{fr.Item2}";
                                    }
                                    else if (item.PayName.Contains("享钱支付"))
                                    {
                                        // Pay names containing "享钱支付" are refunded with empty
                                        // member, card and user fields and "0" in the source
                                        // argument.
                                        Tuple<int, string> fr = zhongTaiBI.ZhongTaiVipPrePayReturnMoney(salemaster.AppSheetNo, (int)(item.PayAmt * 100), "0", salemaster.BranchNo, salemaster.CashierNo, "", "", "0", "");
                                        if (fr.Item1 == (int)ZhongTaiResponseEnum.SUCCESS)
                                        {
                                            sucMsg += "；原路退款成功";
                                        }
                                        else
                                            errMsg += $"；原路退款失败:{fr.Item2}";
                                    }
                                }
                            }
                            //返回结果
                            if (!string.IsNullOrWhiteSpace(errMsg))
                            {
                                // Only the leading separator is stripped. For example, "；退款成功"
                                // plus "；原路退款失败:x" becomes "退款成功；原路退款失败:x".
                                if (!string.IsNullOrWhiteSpace(sucMsg))
                                {
                                    errMsg = $"{sucMsg.TrimStart('；')}{errMsg}";
                                }
                                else
                                {
                                    errMsg = errMsg.TrimStart('；');
                                }
                                // Any failed line fails the whole refund, and lines that already
                                // succeeded are not reversed here.
                                rmodel.Fail("-16", errMsg, resp);
                            }
                            else
                            {
                                //返回成功，补充上传退货单
                                ZhongTaiResponseResult<refundOrderResponse> response = zhongTaiBI.ZhongTaiUploadErpRefundOrder(salemaster.AppSheetNo, salemaster.BranchNo, salemaster.CashierNo, req.MaPrInsertPosSaleModel.SalesDetail);
                                // On success, the points returned by the upload overwrite the
                                // NewJf and TotalJf that InsertSaleRe produced. An upload failure
                                // is reported even though the money refund succeeded.
                                if (response.code == 0 && response.data!=null)
                                {
                                    resp.NewJf = response.data.returnIntegration.ToString();
                                    resp.TotalJf = response.data.curScore.ToString();
                                } 
                                else
                                    rmodel.Fail("-16", "订单退款成功，上传失败:" + response .msg, resp);
                            }
                        }
                    }
                }
                else
                {
                    // For non-ZhongTai accounts, a card refund is recorded only when the vip cost
                    // model has both an order number and a card number and no earlier step failed.
                    if (!string.IsNullOrWhiteSpace(req?.MaPrInsertVipCostModel?.OrderNo))
                    {
                        if (!string.IsNullOrWhiteSpace(req?.MaPrInsertVipCostModel?.CardNo) && rmodel.StatusNo == "-100")
                        {
                            // SaleWay is forced to "B" on the request model before the refund
                            // call.
                            req.MaPrInsertVipCostModel.SaleWay = "B";
                            Tuple<bool, string> res = _personDI.InsertVipCostRefund(req.MaPrInsertVipCostModel);
                            Selrolio.Lib.Helper.SysLogHelper.Debug(_sysLogChannel, "CYRAVAN:新版Refund:", "扣款response:" + Selrolio.Lib.Helper.JsonHelper.ToJsonStr(res));
                            if (!res.Item1)
                            {
                                rmodel.Fail("-16", "退款失败:" + res.Item2, resp);
                            }
                        }
                    }
                }
                // Success wraps resp as the data, and every failure path has already attached resp
                // or a message through Fail.
                if (rmodel.Success)
                {
                    CommonDealReturnModel.Success(rmodel, resp, 1);
                }
                return rmodel;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the table writes, is logged and returned as
                // status "-9" with the exception message.
                SysLogHelper.Error(_sysLogChannel, ex);
                return rmodel.Fail("-9", "退款失败:" + ex.Message);
            }
            finally
            {
                // The finally block releases the lock on every path that entered the try,
                // including returns and exceptions.
                Monitor.Exit(LockHelper.GetLock(orderNo));
            }
        }
        #endregion

        #region 电子机结算 假结算
        /// <summary>
        /// 电子机结算 假结算
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<object> PayOrder1(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            #region 公共错误码
            // resp carries the status of every return below.
            ReturnModel<object> resp = new ReturnModel<object>();
            #endregion

            // Only the sheet number is validated. This method takes no lock and calls no
            // InsertSaleRe.
            var orderNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;
            if (string.IsNullOrEmpty(orderNo))
            {
                return resp.Fail("-16", "SheetNo参数不能为空");
            }

            try
            {
                ///判定机构是否可用
                if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
                {
                    // The cache key is "PDACheckBr" plus the trimmed branch, so " 001 " and "001"
                    // share the key "PDACheckBr001".
                    string strResultCheckBr = CacheHelper.Get<string>(_sysLogChannel, "PDACheckBr" + req.MaPrInsertPosSaleModel.SalesMaster.BranchNo?.Trim());

                    if (string.IsNullOrWhiteSpace(strResultCheckBr))
                    {
                        var bl = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(_sysLogChannel).CheckMidBrAndOrderBrForYs(_sysLogChannel.branchNo, req.MaPrInsertPosSaleModel.SalesMaster.BranchNo?.Trim());
                        // Only a passing check is cached as "1", so a failing branch is checked
                        // against the database again on every call.
                        if (bl)
                        {
                            strResultCheckBr = "1";
                            CacheHelper.Add(_sysLogChannel, "PDACheckBr" + req.MaPrInsertPosSaleModel.SalesMaster.BranchNo?.Trim(), "1");
                        }
                    }
                    // Any cached or computed value other than "1" rejects the order with "-9".
                    if (strResultCheckBr != "1")
                    {
                        return resp.Fail("-9", "请确定交易机构是否可用或为上传机构下属的远程pos或仓库");
                    }
                }

                // An order that IsOrderProcessed1 reports as handled gets status "13" with Ret
                // "1", and none of the rows are rewritten.
                var isPay = _salesDI.IsOrderProcessed1(orderNo);
                if (isPay)
                {
                    return resp.Fail("13", "接口已经调用成功，不能再次调用", new MaPrInsertPosSaleReResp() { Ret="1"});
                }

                #region 删除原有的报表数据 保证其他账套能够进行rfm统计
                // The _bak rows for the sheet are cleared so that the inserts below replace them
                // instead of duplicating them.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master_bak", "sheet_no", orderNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail_bak", "sheet_no", orderNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail_bak", "sheet_no", orderNo);
                #endregion

                // The backup master also stores XqOrderNo and XqOrderType from the sale model.
                _salesDI.InsertSalessMasterBak(req.MaPrInsertPosSaleModel.SalesMaster, req.MaPrInsertPosSaleModel.XqOrderNo, req.MaPrInsertPosSaleModel.XqOrderType);
                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetailbak(model);
                    }
                }
                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        // This is the same points-payment stamping as in Refund2, applied here
                        // before the backup pay insert.
                        if (!string.IsNullOrWhiteSpace(model.PayName) && model.PayName.Equals("积分支付"))
                        {
                            model.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            model.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetailBak(model);
                    }
                }
                // The vip cost backup is keyed by a column named "sheetNo" and is cleared before
                // the model and list are inserted under orderNo.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_vipcost_bak", "sheetNo", orderNo);
                _salesDI.InsertSalessVipCostBak(req.MaPrInsertVipCostModel, orderNo, req.MaPrInsertVipCostList);
                // Success carries null data, because this path produces no flow number or points.
                return CommonDealReturnModel.Success(resp, null);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // An exception returns "-9" with its raw message, and rows already written stay as
                // they are.
                return resp.Fail("-9", ex.Message);
            }
        }
        #endregion

        #region 电子机结算 真结算[管易]
        /// <summary>
        /// 电子机结算 真结算[管易]
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertPosSaleReResp> PayOrder2(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            //当前账套是中台对接类型
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                // ZhongTai accounts are handled entirely by PayOrder2ZT, and nothing below runs
                // for them.
                return PayOrder2ZT(req, false);
            }

            #region 公共错误码
            var resp = new ReturnModel<MaPrInsertPosSaleReResp>();
            // isInsert is true only while InsertSaleRe runs, which lets the catch block tell a
            // failure inside that call from earlier ones.
            bool isInsert = false;
            #endregion

            try
            {
                // respVipCost holds the outcome of the member charges. If neither charge runs, it
                // keeps its initial state for the "-100" check below.
                var respVipCost = new ReturnModel<string>();

                var vipNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo;
                var sheetNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;
                if (string.IsNullOrEmpty(sheetNo))
                {
                    return resp.Fail("-16", "SheetNo参数不能为空");
                }

                // Member charges run only when the master has a member number. Without one,
                // control goes straight to writing the sales rows.
                if (!string.IsNullOrWhiteSpace(vipNo) && !string.IsNullOrWhiteSpace(sheetNo))
                {
                    #region 防止接口调用失败返回本地再调一遍 查询ma_t_order_result
                    // A stored result for the sheet is replayed instead of charging again. Ret "0"
                    // returns the stored failure, and any other value returns success with an
                    // "already called" message.
                    var res = _salesDI.GetOrderResult(req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo)?.FirstOrDefault();

                    if (res != null)
                    {
                        var r = new MaPrInsertPosSaleReResp()
                        {
                            FlowNo = res.FlowNo,
                            Ret = res.Ret,
                            Msg = res.Msg,
                            NewJf = res.NewJf,
                            TotalJf = res.TotalJf,
                            VipNo = res.VipNo
                        };
                        if (res.Ret == "0")
                        {
                            return resp.Fail("-16", res.Msg, r);
                        }

                        return CommonDealReturnModel.Success(resp, r, 1, 0, "接口已经调用成功，不能再次调用");
                    }
                    #endregion

                    // integralFailed stops the card charge once the points deduction has failed.
                    bool integralFailed = false;
                    #region 积分支付
                    if (req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")))
                    {
                        // The points charge uses the master's fields, and PayAmount comes from the
                        // first "积分支付" pay line.
                        var data = new MaPrVipIntegralPayReq()
                        {
                            CardNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo,
                            BranchNo = req.MaPrInsertPosSaleModel.SalesMaster.BranchNo,
                            CashierNo = req.MaPrInsertPosSaleModel.SalesMaster.CashierNo,
                            DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf,
                            OrderNo = req.MaPrInsertPosSaleModel.SalesMaster.SheetNo,
                            SaleWay = req.MaPrInsertPosSaleModel.SalesMaster.SaleWay,
                            SaleAmount = req.MaPrInsertPosSaleModel.SalesMaster.SaleAmt,
                            PayAmount = req.MaPrInsertPosSaleModel.SalesPayDetail.Where(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")).ToList()?.FirstOrDefault()?.PayAmt
                        };
                        Tuple<bool, string> integralRes = _personDI.InsertVipIntegralPay(data);
                        if (integralRes.Item1)
                        {
                            CommonDealReturnModel.Success(respVipCost, integralRes.Item2);
                        }
                        else
                        {
                            respVipCost.Fail("-16", integralRes.Item2);
                            integralFailed = true;
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", "会员积分支付:" + JsonHelper.ToJsonStr(respVipCost));
                    }
                    #endregion

                    #region 储值卡支付
                    // A card charge runs when any pay name contains "会员卡". The else branch covers
                    // lines with an empty PayName whose PayWay contains "D". Both branches call
                    // InsertVipCost with the same arguments, so at most one card charge happens
                    // per call.
                    if (!integralFailed && req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Contains("会员卡") && !string.IsNullOrWhiteSpace(x.PayName)))
                    {
                        Tuple<bool, string> costRes = _personDI.InsertVipCost<string>(req.MaPrInsertVipCostModel, req.MaPrInsertVipCostList);
                        if (costRes.Item1)
                        {
                            CommonDealReturnModel.Success(respVipCost, costRes.Item2);
                        }
                        else
                        {
                            respVipCost.Fail("-16", costRes.Item2);
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", "会员卡支付:" + JsonHelper.ToJsonStr(respVipCost));
                    }
                    else if (!integralFailed && req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayWay) && x.PayWay.Contains("D") && string.IsNullOrWhiteSpace(x.PayName)))
                    {
                        //兼容老版本的PayName为空的情况
                        Tuple<bool, string> costRes = _personDI.InsertVipCost<string>(req.MaPrInsertVipCostModel, req.MaPrInsertVipCostList);
                        if (costRes.Item1)
                        {
                            CommonDealReturnModel.Success(respVipCost, costRes.Item2);
                        }
                        else
                        {
                            respVipCost.Fail("-16", costRes.Item2);
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", "会员卡支付(兼容老版本):" + JsonHelper.ToJsonStr(respVipCost));
                    }

                    // Any failed member step is stored as Ret "0" with its message, so a retry
                    // hits the replay at 314 and returns this failure. No sales rows are written
                    // in this case.
                    if (respVipCost.StatusNo != "-100")
                    {
                        object[] outData = new object[6];
                        outData[0] = "";
                        outData[1] = "";
                        outData[2] = "";
                        outData[3] = "";
                        outData[4] = "0";
                        outData[5] = respVipCost.Message;
                        _salesDI.DeleteOrderResult(sheetNo);
                        _salesDI.InsertOrderResult(new PosTOrderResultResp()
                        {
                            SheetNo = sheetNo,
                            FlowNo = outData[0]?.ToString(),
                            VipNo = outData[1]?.ToString(),
                            NewJf = outData[2]?.ToString(),
                            TotalJf = outData[3]?.ToString(),
                            Ret = outData[4]?.ToString(),
                            Msg = outData[5]?.ToString()
                        });
                        return resp.Fail(respVipCost.StatusNo, respVipCost.Message, new MaPrInsertPosSaleReResp() { Ret = outData[4].ToString(), Msg = respVipCost.Message });
                    }
                    #endregion
                }

                #region 删除原有的报表数据 保证其他账套能够进行rfm统计
                // The sheet's existing rows are cleared before the request's rows are inserted,
                // for the same reason as in Refund2.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", sheetNo);
                #endregion

                _salesDI.InsertSalessMaster(req.MaPrInsertPosSaleModel.SalesMaster);
                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(model);
                    }
                }
                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var model in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        if (!string.IsNullOrWhiteSpace(model.PayName) && model.PayName.Equals("积分支付"))
                        {
                            model.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            model.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(model);
                    }
                }
                object[] outputParm = new object[6];
                // The flag brackets only InsertSaleRe. If that call throws, the flag stays true
                // for the catch block.
                isInsert = true;
                _salesDI.InsertSaleRe(sheetNo, ref outputParm);
                isInsert = false;
                //先清理再写入 防止数据重复
                _salesDI.DeleteOrderResult(sheetNo);
                // The stored result uses the same positional mapping as Refund2, so a later call
                // with a member number replays it at 314.
                _salesDI.InsertOrderResult(new PosTOrderResultResp()
                {
                    SheetNo = sheetNo,
                    FlowNo = outputParm[0]?.ToString(),
                    VipNo = outputParm[1]?.ToString(),
                    NewJf = outputParm[2]?.ToString(),
                    TotalJf = outputParm[3]?.ToString(),
                    Ret = outputParm[4]?.ToString(),
                    Msg = outputParm[5]?.ToString()
                });
                var response = new MaPrInsertPosSaleReResp();
                response.FlowNo = outputParm[0]?.ToString();
                response.VipNo = outputParm[1]?.ToString();
                response.NewJf = outputParm[2]?.ToString();
                response.TotalJf = outputParm[3]?.ToString();
                response.Ret = outputParm[4]?.ToString();
                response.Msg = outputParm[5]?.ToString();
                // Ret "0" from InsertSaleRe fails the call but keeps the stored result and the
                // written rows.
                if (response.Ret == "0")
                {
                    return resp.Fail("-16", response.Msg, response);
                }
                return CommonDealReturnModel.Success(resp, response, 1);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                //目前只有会员支付调用
                if (isInsert)
                {
                    if (req?.MaPrInsertPosSaleModel?.SalesPayDetail?.Exists(x => x.PayWay?.Trim() == "D") == true)
                    {
                        if (ex.Message.Contains("超时") || ex.Message.Contains("timeout"))
                        {
                            return resp.Fail("-9", "会员支付成功但转单超时，请稍后留意erp是否接收到此单，本单无需重新结算");
                        }
                    }
                }
                // All other exceptions return "-9" with the raw exception message.
                return resp.Fail("-9", ex.Message);
            }
        }

        #endregion
    }
}
