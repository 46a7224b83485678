/*
 * Repairs sale orders whose backup rows exist but whose app payment lookup failed. For each
 * backed-up master not yet marked uploaded in ERP, it loads the backup detail and pay rows. When
 * needed, it asks the PDA API's GetXQPayInfo endpoint for the payment result, rebuilds the pay
 * lines and resubmits the order through UploadSecondRequest. ZhongTai channels take a separate
 * path that also consumes coupons and uploads to ZhongTai first. The non-ZhongTai path then runs
 * two follow-up passes that re-push listed failed orders to ERP and store the response. Every pass
 * logs per-order exceptions, moves on to the next order and pauses between orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.BI.ZhongTai;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.ZhongTai;


namespace Selrolio.BI.PDA
{
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// 修复APP调用享钱PayInfo补单失败的单子
        /// </summary>
        public void RepairTheOrderThatAppFailedToCallXQ()
        {

            // ZhongTai channels are handled entirely by the ZT method and return here, so the two
            // follow-up passes at the end of this method do not run for them.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))//湖北中台
            {
                RepairTheOrderThatAppFailedToCallXQZT();
                return;
            }

            // A null list returns at once, which also skips the follow-up passes; an empty list
            // skips the loop but still reaches them.
            List<PosTSalessMasterBakRequest> listMaster = _saleOrderDI.GetAllMasterBakData();
            if (listMaster == null)
            {
                return;
            }
            foreach (var master in listMaster)
            {
                var erpOrder = _saleOrderDI.GetMasterBySheetNo(master.sheet_no);
                // Orders already in ERP with up_flag "1" are skipped; a missing ERP order or any
                // other flag value is repaired.
                if (erpOrder != null && erpOrder?.up_flag == "1") continue;

                try
                {
                    SysLogHelper.Info(_sysLogChannel, "RepairTheOrderThatAppFailedToCallXQ", $" 开始处理单据:{master.sheet_no}");

                    var listDetail = _saleOrderDI.GetDetailBakBySheetNo(master.sheet_no);

                    var listPay = _saleOrderDI.GetPayDetailBakBySheetNo(master.sheet_no);

                    //修复补单时不调用享钱，直接补单失败的数据
                    bool isXQ = true;//调用享钱
                    // isXQ becomes false when any backup pay row already has a trade_no and a
                    // pay_way in the listed codes. Wrapping both sides in commas forces an exact
                    // code match: pay_way "X1" gives ",X1," and matches, while "X" gives ",X," and
                    // does not.
                    if (listPay != null)
                    {
                        //调用支付失败的单子不用重新调用
                        if (listPay.Any(u => !string.IsNullOrWhiteSpace(u.trade_no)
                            && ",X1,X2,X3,X4,X8,X9,XA,XB,XF,XW,XC,XO,".Contains("," + u.pay_way + ",")))
                        {
                            isXQ = false;
                        }
                    }

                    //单据头
                    ReturnModel<MaTPayssDetailReq> model_Req = null;

                    #region 设备系统调用享钱

                    if (isXQ)
                    {
                        // The lookup is keyed by the master's xq_branch_login_number, its branch
                        // and the channel's custId.
                        XQPayInfoReq xqReq = new XQPayInfoReq()
                        {
                            AppToXiangQianOrderNo = master.xq_branch_login_number,
                            BranchNo = master.branch_no,
                            CustId = _sysLogChannel.custId
                        };

                        string apiUrl = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetXQPayInfo";
                        var httpResult = HttpHelper.PostHttpWithToken(_sysLogChannel, apiUrl, JsonHelper.ToJsonStr(xqReq));
                        // A failed HTTP call skips this order entirely, including the pause at the
                        // end of the loop body.
                        if (httpResult.Item1)
                        {
                            model_Req = JsonHelper.ToJsonT<ReturnModel<MaTPayssDetailReq>>(httpResult.Item2);
                        }
                        else
                        {
                            continue;
                        }
                        SysLogHelper.Info(_sysLogChannel, "调用享钱Resp：", JsonHelper.ToJsonStr(model_Req));
                    }

                    #endregion
                    // && binds tighter than ||, so the block runs when no lookup was needed, or
                    // when the lookup returned Success with StatusNo "-100" and non-null Data; any
                    // other response only reaches the pause.
                    if (!isXQ || model_Req != null && model_Req.Success && model_Req.StatusNo == "-100" && model_Req.Data != null)
                    {
                        List<PosTPayssDetailRequest> models_Pay = new List<PosTPayssDetailRequest>();

                        // Only the first free_flag "1" row is kept as it is and only the first
                        // free_flag "0" row is resent; other pay rows are dropped. Without a
                        // free_flag "0" row, including when listPay is null, the order is skipped.
                        var model_PayFree = listPay?.Where(r => r.free_flag == "1")?.FirstOrDefault();

                        var model_Pay = listPay?.Where(r => r.free_flag == "0")?.FirstOrDefault();
                        if (model_Pay == null) continue;

                        if (model_PayFree != null)
                            models_Pay.Add(model_PayFree);

                        if (isXQ)
                        {
                            // When a lookup was made, the looked-up amounts, pay way, trade number
                            // and paid amount replace the backup values on the main pay row.
                            model_Pay.PlatformDiscountAmount = model_Req.Data.PlatformDiscountAmount;
                            model_Pay.ShopDiscountAmount = model_Req.Data.ShopDiscountAmount;
                            model_Pay.UserAmount = model_Req.Data.UserAmount;
                            model_Pay.pay_way = model_Req.Data?.PayWay;
                            model_Pay.trade_no = model_Req.Data?.TradeNo;
                            model_Pay.pay_amt = model_Req.Data.PayAmt;
                        }

                        models_Pay.Add(model_Pay);


                        //先锋协议、常规协议扣积分
                        if (!string.IsNullOrEmpty(master?.vip_no) && _sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
                        {
                            decimal sumdeduct_jf = 0M;//扣除积分
                            decimal sumsale_amt = 0M;//销售金额
                            listDetail?.ForEach(x =>
                            {
                                if (x.deduct_jf > 0)
                                {
                                    sumdeduct_jf += x.deduct_jf ?? 0;
                                    // A null price or quantity makes the product null, so that
                                    // line adds 0 to the sale amount.
                                    sumsale_amt += (x.sale_price * x.sale_qty) ?? 0;
                                }
                            });

                            if (sumdeduct_jf > 0)
                            {
                                // The points cost is recorded with PayAmt 0. If recording fails,
                                // the error is logged and the order is skipped before ERP is
                                // notified, so points are never deducted without the resubmission
                                // being attempted.
                                var insertVip = _pdaDI.InsertVipCost<string>(new VipPayInfoRequest()
                                {
                                    CardNo = master?.vip_no,
                                    BranchNo = master?.branch_no,
                                    CashierNo = master?.cashier_no,
                                    PayAmt = 0.00M,
                                    OrderNo = master?.sheet_no,
                                    sale_amt = sumsale_amt,
                                    deduct_jf = sumdeduct_jf
                                });
                                if (!insertVip.Item1)
                                {
                                    SysLogHelper.Error(_sysLogChannel, "PDA修复订单扣积分异常", insertVip.Item2, "");
                                    continue;
                                }
                            }
                        }
                        //通知erp补单
                        UploadSecondRequest(new PosTSalessRequest()
                        {
                            salesmaster = new PosTSalessMasterRequest()
                            {
                                branch_no = master.branch_no,
                                cashier_no = master.cashier_no,
                                cash_no = master.cash_no,
                                memo = master.memo,
                                oper_date = master.oper_date,
                                sale_amt = master.sale_amt,
                                sale_way = master.sale_way,
                                sheet_no = master.sheet_no,
                                source_sheetno = master.source_sheetno,
                                up_flag = master.up_flag,
                                vip_no = master.vip_no
                            },
                            salesdetail = listDetail,
                            salespaydetail = models_Pay
                        });
                    }
                    // One-second pause after each order that reaches this point; orders left
                    // through continue do not pause.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged per order and the loop continues with the next master.
                    Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, ex);
                }
            }//foreach

            // Both follow-up passes run after the loop, whatever the outcome of individual orders.
            RepairTheOrderThatVipNotExists();
            RepairTransportVipOrderToERPTimeOut();
        }

        /// <summary>
        /// 修复补单时会员信息未同步的订单
        /// </summary>
        private void RepairTheOrderThatVipNotExists()
        {
            // A null list returns; each listed sheet is pushed to ERP and the ERP response is
            // saved under its sheet number.
            List<SheetNos> sheetNos = _saleOrderDI.GetFailOrderForVipNotExists();
            if (sheetNos == null)
            {
                return;
            }

            foreach (var item in sheetNos)
            {
                try
                {
                    // The push result is copied field by field into the stored result; a null
                    // result throws on the property access and is caught and logged below.
                    var resutl = _saleOrderDI.PushOrderToErp(item.SheetNo);
                    _saleOrderDI.InsertOrUpdateOrderResult(new OrderResultResponse()
                    {
                        sheet_no = item.SheetNo,
                        flow_no = resutl.flow_no,
                        vip_no = resutl.vip_no,
                        new_jf = resutl.new_jf,
                        total_jf = resutl.total_jf,
                        ret = resutl.ret,
                        msg = resutl.msg
                    });

                    // A 200 ms pause follows each successful push and save; failed items go
                    // straight to the next one.
                    System.Threading.Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                }
            }
        }

        /// <summary>
        /// 修复因托管会员批量上传， 未上传ERP的订单
        /// </summary>
        private void RepairTransportVipOrderToERPTimeOut()
        {
            // Runs only for product codes accepted by ProductCodeType.IsYS_ZYAllSerie.
            if (!ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode)) return;

            List<SheetNos> sheetNos = _saleOrderDI.GetTransportVipOrderToERPFail();
            if (sheetNos == null) return;

            foreach (var item in sheetNos)
            {
                try
                {
                    // Same push-and-record sequence as the member repair pass, applied to orders
                    // returned by GetTransportVipOrderToERPFail.
                    var resutl = _saleOrderDI.PushOrderToErp(item.SheetNo);
                    _saleOrderDI.InsertOrUpdateOrderResult(new OrderResultResponse()
                    {
                        sheet_no = item.SheetNo,
                        flow_no = resutl.flow_no,
                        vip_no = resutl.vip_no,
                        new_jf = resutl.new_jf,
                        total_jf = resutl.total_jf,
                        ret = resutl.ret,
                        msg = resutl.msg
                    });

                    System.Threading.Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                }
            }
        }

        /// <summary>
        /// 修复APP在调用享钱时失败的单据---湖北中台
        /// </summary>
        private void RepairTheOrderThatAppFailedToCallXQZT()
        {
            // mult turns decimal amounts into integer hundredths for the coupon balance, e.g.
            // sale_amt 12.34 becomes 1234.
            int mult = 100;
            List<PosTSalessMasterBakRequest> listMaster = _saleOrderDI.GetAllMasterBakData();
            if (listMaster == null)
            {
                return;
            }
            // A single ZhongTaiBI instance serves every order in this run.
            ZhongTaiBI zhongTaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
            foreach (var master in listMaster)
            {
                var erpOrder = _saleOrderDI.GetMasterBySheetNo(master.sheet_no);
                // Same skip rule as the non-ZhongTai path: orders with ERP up_flag "1" are left
                // alone.
                if (erpOrder != null && erpOrder?.up_flag == "1") continue;

                try
                {
                    SysLogHelper.Info(_sysLogChannel, "RepairTheOrderThatAppFailedToCallXQZT", $" 开始处理单据:{master.sheet_no}"); ;

                    var listDetail = _saleOrderDI.GetDetailBakBySheetNo(master.sheet_no);

                    var listPay = _saleOrderDI.GetPayDetailBakBySheetNo(master.sheet_no);

                    //修复补单时不调用享钱，直接补单失败的数据
                    bool isXQ = true;//调用享钱
                    if (listPay != null)
                    {
                        //调用支付失败的单子不用重新调用
                        if (listPay.Any(u => !string.IsNullOrWhiteSpace(u.trade_no)
                            && ",X1,X2,X3,X4,X8,X9,XA,XB,XF,XW,XC,XO,".Contains("," + u.pay_way + ",")))
                        {
                            // Same exact-code check as the non-ZhongTai path decides whether the
                            // PDA lookup is repeated.
                            isXQ = false;
                        }
                    }

                    //单据头
                    ReturnModel<MaTPayssDetailReq> model_Req = null;

                    #region 设备系统调用享钱

                    if (isXQ)
                    {
                        XQPayInfoReq xqReq = new XQPayInfoReq()
                        {
                            AppToXiangQianOrderNo = master.xq_branch_login_number,
                            BranchNo = master.branch_no,
                            CustId = _sysLogChannel.custId
                        };

                        string apiUrl = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetXQPayInfo";
                        var httpResult = HttpHelper.PostHttpWithToken(_sysLogChannel, apiUrl, JsonHelper.ToJsonStr(xqReq));
                        if (httpResult.Item1)
                        {
                            model_Req = JsonHelper.ToJsonT<ReturnModel<MaTPayssDetailReq>>(httpResult.Item2);
                        }
                        else
                        {
                            continue;
                        }
                        SysLogHelper.Info(_sysLogChannel, "调用享钱Resp：", JsonHelper.ToJsonStr(model_Req));
                    }

                    #endregion
                    if (!isXQ || model_Req != null && model_Req.Success && model_Req.StatusNo == "-100" && model_Req.Data != null)
                    {
                        List<PosTPayssDetailRequest> models_Pay = new List<PosTPayssDetailRequest>();

                        // Every pay row with pay_way "U" is carried over first, and the main paid
                        // row is chosen only among non-"U" rows, so coupon rows are never
                        // overwritten by the lookup.
                        foreach (var item in listPay.Where(u => u.pay_way == "U").ToList())
                        {
                            models_Pay.Add(item);
                        }

                        var model_PayFree = listPay?.Where(r => r.free_flag == "1")?.FirstOrDefault();

                        var model_Pay = listPay?.Where(r => r.free_flag == "0" && r.pay_way != "U")?.FirstOrDefault();
                        if (model_Pay == null) continue;

                        if (model_PayFree != null)
                            models_Pay.Add(model_PayFree);

                        if (isXQ)
                        {
                            model_Pay.PlatformDiscountAmount = model_Req.Data.PlatformDiscountAmount;
                            model_Pay.ShopDiscountAmount = model_Req.Data.ShopDiscountAmount;
                            model_Pay.UserAmount = model_Req.Data.UserAmount;
                            model_Pay.pay_way = model_Req.Data?.PayWay;
                            model_Pay.trade_no = model_Req.Data?.TradeNo;
                            model_Pay.pay_amt = model_Req.Data.PayAmt;
                        }

                        // Resulting pay list order: all "U" rows, then the free_flag "1" row if
                        // present, then the main paid row.
                        models_Pay.Add(model_Pay);

                        //单据
                        PosTSalessRequest posTSales = new PosTSalessRequest()
                        {
                            salesmaster = new PosTSalessMasterRequest()
                            {
                                branch_no = master.branch_no,
                                cashier_no = master.cashier_no,
                                cash_no = master.cash_no,
                                memo = master.memo,
                                oper_date = master.oper_date,
                                sale_amt = master.sale_amt,
                                sale_way = master.sale_way,
                                sheet_no = master.sheet_no,
                                source_sheetno = master.source_sheetno,
                                up_flag = master.up_flag,
                                vip_no = master.vip_no,
                                userId = master.vip_no
                            },
                            salesdetail = listDetail,
                            salespaydetail = models_Pay
                        };

                        if (posTSales.salespaydetail != null)
                        {
                            //使用了优惠券
                            if (posTSales.salespaydetail.Any(u => u.pay_way == "U"))
                            {
                                //计算零钱=实收金额-优惠券抵的部分
                                var balance = Convert.ToInt32(posTSales.salesmaster.sale_amt * mult);
                                var couponList = new List<ZTCoupon>();
                                foreach (var item in posTSales.salespaydetail.Where(u => u.pay_way == "U").ToList())
                                {
                                    // Each "U" row's pay_amt is subtracted from the sale amount
                                    // and the balance is floored at 0. For example, sale_amt 50.00
                                    // gives 5000; coupons 30.00 and 25.00 leave 2000, then -500,
                                    // clamped to 0. Each coupon id is parsed from trade_no; a
                                    // non-numeric value throws and the order is caught and logged.
                                    balance = balance - Convert.ToInt32(item.pay_amt * mult);
                                    if (balance < 0)
                                    {
                                        balance = 0;
                                    }
                                    //优惠券id
                                    couponList.Add(new ZTCoupon() { couponId = Convert.ToInt32(item.trade_no) });
                                }
                                //消费优惠券
                                zhongTaiBI.ZhongTaiConfirmConsumeCoupon(posTSales.salesmaster.sheet_no, posTSales.salesmaster.userId
                                    , couponList, posTSales.salesmaster.branch_no, posTSales.salesmaster.cashier_no, balance);
                            }
                        }
                        //主子品项拆分
                        ReduceApplyItemSubNosSplitForYsZy(posTSales);

                        //上传中台
                        var result = String.IsNullOrEmpty(posTSales.salesmaster.vip_no) ?
                            new Tuple<bool, string, UploadOrderRespose>(true, "", null) :
                            zhongTaiBI.ZhongTaiOrderUpload(posTSales, posTSales.salesmaster.sheet_no, posTSales.salesmaster.userId, posTSales.salesmaster.cashier_no);

                        //补单
                        posTSales.salesmaster.newJf = Convert.ToInt32(result.Item3?.integral);
                        posTSales.salesmaster.userId = posTSales.salesmaster.userId;
                        // newJf comes from the upload response's integral. With an empty vip_no
                        // the ZhongTai upload is skipped, Item3 is null and Convert.ToInt32 of
                        // null gives 0. The coupon consumption and the upload both happen before
                        // this ERP resubmission.
                        UploadSecondRequest(posTSales);
                    }
                    // This path pauses 200 ms per processed order, compared with one second in the
                    // non-ZhongTai path.
                    System.Threading.Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    // Any exception, including from coupon consumption or the ZhongTai upload, is
                    // logged and the next master is processed.
                    Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, ex);
                }
            }
        }

    }
}
