/*
 * Records a point-of-sale transaction into three sales tables (master, item detail and payment
 * detail), all keyed by sheet number, then calls InsertSaleRe to post it and saves its six-slot
 * result as the order result for that sheet. Each entry point first looks up a stored order result
 * for the sheet and, if one exists, returns it instead of processing the sale again; a stored Ret
 * of "0" is reported as a failure. InsertFlowData also charges member points or a member card
 * before writing, and on a failed charge it stores a failed order result and stops. PayOrder3 runs
 * calls one at a time for each sheet number by holding a monitor lock. Both delete any existing
 * rows for the sheet before inserting, so rows from an earlier attempt are replaced.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.BI.Interceptors;
using Selrolio.BI.ZhongTai;
using System;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 插入流水账，三个表的数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [CustomerValidate(CustomValidationType.Service, ShareStr = "Submit", SheetNoColumnName = "MaPrInsertPosSaleModel.SalesMaster.SheetNo", MsgInfo = "单号")]
        public Model.Sys.ReturnModel<MaPrInsertPosSaleReResp> InsertFlowData(MaPrVipCostAndPayReq req, bool isWcfDuplex = false)
        {
            //如果是中泰商城调用中泰数据库
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel)) return InsertFlowDataYouShu(req, false);
            ReturnModel<MaPrInsertPosSaleReResp> rmodel = new ReturnModel<MaPrInsertPosSaleReResp>();
            // insertSale is true only while InsertSaleRe runs, so the catch block can tell a
            // failure during posting from any earlier failure.
            bool insertSale = false;
            string SheetNo = "";
            try
            {
                ReturnModel<string> tempRem = new ReturnModel<string>();
                var VipNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.VipNo;
                SheetNo = req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo;
                // Every table and the order-result record are keyed by the sheet number, so an
                // empty one is rejected before any lookup or write.
                if (string.IsNullOrEmpty(SheetNo))
                {
                    return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-16", "SheetNo参数不能为空");
                }
                // The replay check and all member charging happen only when a member number is
                // present; a sale with no VipNo goes straight to the table writes, so a repeated
                // non-member call is not stopped here.
                if (!string.IsNullOrWhiteSpace(VipNo) && !string.IsNullOrWhiteSpace(SheetNo))
                {
                    // A stored order result means this sheet was already posted. Its fields are
                    // copied into the response; Ret "0" becomes a Fail with the stored message,
                    // and any other value becomes a Success with a message saying the call already
                    // succeeded.
                    var sale = _salesDI.GetOrderResult(req?.MaPrInsertPosSaleModel?.SalesMaster?.SheetNo)?.FirstOrDefault();
                    if (sale != null)
                    {
                        var amodel = new MaPrInsertPosSaleReResp();
                        amodel.FlowNo = sale.FlowNo;
                        amodel.Ret = sale.Ret;
                        amodel.Msg = sale.Msg;
                        amodel.NewJf = sale.NewJf;
                        amodel.TotalJf = sale.TotalJf;
                        amodel.VipNo = sale.VipNo;
                        if (sale.Ret == "0")
                        {
                            return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-16", sale.Msg, amodel);
                        }
                        return CommonDealReturnModel.Success<MaPrInsertPosSaleReResp>(rmodel, amodel, 1, 0, "接口已经调用成功，不能再次调用");
                    }

                    // Once a points deduction fails, this flag makes both card branches below
                    // skip, so tempRem keeps the points failure.
                    bool integralFail = false;
                    // A points line needs an exact PayName match. PayAmount is taken from the
                    // first such line, which Any has just shown exists. SalesPayDetail must not be
                    // null here; if it is, the exception is caught below and returned as "-9".
                    if (req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")))
                    {
                        MaPrVipIntegralPayReq vipIn = new MaPrVipIntegralPayReq
                        {
                            CardNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo,
                            BranchNo = req.MaPrInsertPosSaleModel.SalesMaster.BranchNo,
                            CashierNo = req.MaPrInsertPosSaleModel.SalesMaster.CashierNo,
                            DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf,
                            OrderNo = req.MaPrInsertPosSaleModel.SalesMaster.SheetNo,
                            SaleWay = req.MaPrInsertPosSaleModel.SalesMaster.SaleWay,
                            SaleAmount = req.MaPrInsertPosSaleModel.SalesMaster.SaleAmt,
                            PayAmount = req.MaPrInsertPosSaleModel.SalesPayDetail.Where(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Equals("积分支付")).ToList().FirstOrDefault()?.PayAmt
                        };
                        // Item1 is the success flag and Item2 the message; the outcome is recorded
                        // in tempRem, which decides at the status check below whether the sale is
                        // written.
                        Tuple<bool, string> returnInPay = _personDI.InsertVipIntegralPay(vipIn);
                        if (returnInPay.Item1)
                        {
                            CommonDealReturnModel.Success(tempRem, returnInPay.Item2, null);
                        }
                        else
                        {
                            CommonDealReturnModel.Fail(tempRem, "-16", returnInPay.Item2);
                            integralFail = true;
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", $"会员积分支付:{JsonHelper.ToJsonStr(tempRem)}");
                    }
                    // A card payment is found by a PayName that contains the member-card text.
                    // Because the next branch is an else-if, at most one InsertVipCost call runs,
                    // using the request's cost model and cost list. If points succeeded first,
                    // this result overwrites tempRem.
                    if (!integralFail && req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayName) && x.PayName.Contains("会员卡") && !string.IsNullOrWhiteSpace(x.PayName)))
                    {
                        Tuple<bool, string> returnInPay = _personDI.InsertVipCost<string>(req.MaPrInsertVipCostModel, req.MaPrInsertVipCostList);
                        if (returnInPay.Item1)
                        {
                            CommonDealReturnModel.Success(tempRem, returnInPay.Item2, null);
                        }
                        else
                        {
                            CommonDealReturnModel.Fail(tempRem, "-16", returnInPay.Item2);
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", $"会员卡支付:{JsonHelper.ToJsonStr(tempRem)}");
                    }
                    else if (!integralFail && req.MaPrInsertPosSaleModel.SalesPayDetail.Any(x => !string.IsNullOrWhiteSpace(x.PayWay) && x.PayWay.Contains("D") && string.IsNullOrWhiteSpace(x.PayName)))//兼容老版本
                    {
                        // Older clients send no PayName, so a line with an empty PayName and a
                        // PayWay containing "D" is treated as a card payment and charged the same
                        // way.
                        Tuple<bool, string> returnInPay = _personDI.InsertVipCost<string>(req.MaPrInsertVipCostModel, req.MaPrInsertVipCostList);
                        if (returnInPay.Item1)
                        {
                            CommonDealReturnModel.Success(tempRem, returnInPay.Item2, null);
                        }
                        else
                        {
                            CommonDealReturnModel.Fail(tempRem, "-16", returnInPay.Item2);
                        }
                        SysLogHelper.Debug(_sysLogChannel, "PDA:PayOrder2:", $"会员卡支付(兼容老版本):{JsonHelper.ToJsonStr(tempRem)}");
                    }

                    // Any status other than "-100" stops the sale, and this includes the status a
                    // new ReturnModel carries when no charge step ran. Only the status of the last
                    // charge step is checked, since each step overwrites tempRem.
                    if (tempRem.StatusNo != "-100")
                    {
                        // These six slots follow the layout InsertSaleRe fills: flow number,
                        // member number, new points, total points, Ret and message. Ret "0" is
                        // stored, so a later call with this sheet hits the replay check and gets
                        // this failure back.
                        object[] failParam = new object[6];
                        failParam[0] = "";
                        failParam[1] = "";
                        failParam[2] = "";
                        failParam[3] = "";
                        failParam[4] = "0";
                        failParam[5] = tempRem.Message;
                        // Deleting before inserting keeps a single order result for each sheet
                        // number.
                        _salesDI.DeleteOrderResult(SheetNo);
                        _salesDI.InsertOrderResult(new PosTOrderResultResp
                        {
                            SheetNo = SheetNo,
                            FlowNo = failParam[0]?.ToString(),
                            VipNo = failParam[1]?.ToString(),
                            NewJf = failParam[2]?.ToString(),
                            TotalJf = failParam[3]?.ToString(),
                            Ret = failParam[4]?.ToString(),
                            Msg = failParam[5]?.ToString()
                        });
                        return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, tempRem.StatusNo, tempRem.Message, new MaPrInsertPosSaleReResp { Ret = failParam[4].ToString(), Msg = tempRem.Message });
                    }
                }

                // Existing rows for the sheet are deleted from all three tables first, so a retry
                // replaces the rows instead of adding duplicates.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", SheetNo);

                // SalesMaster is read without a null check here and on the lines below.
                _salesDI.InsertSalessMaster(req.MaPrInsertPosSaleModel.SalesMaster);
                if (req.MaPrInsertPosSaleModel.SalesDetail != null && req.MaPrInsertPosSaleModel.SalesDetail.Count > 0)
                {
                    foreach (var item in req.MaPrInsertPosSaleModel.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(item);
                    }
                }
                if (req.MaPrInsertPosSaleModel.SalesPayDetail != null && req.MaPrInsertPosSaleModel.SalesPayDetail.Count > 0)
                {
                    foreach (var item in req.MaPrInsertPosSaleModel.SalesPayDetail)
                    {
                        // Each points line gets the master's deducted points and member number
                        // before it is written, so the payment row carries the points data.
                        if (!string.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                        {
                            item.DeductJf = req.MaPrInsertPosSaleModel.SalesMaster.DeductJf.ToString();
                            item.TradeNo = req.MaPrInsertPosSaleModel.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(item);
                    }
                }
                object[] param1 = new object[6];

                // The flag is set only around this call. If InsertSaleRe throws, the flag stays
                // true for the catch block; if it returns, the flag is cleared before the
                // order-result writes.
                insertSale = true;
                // InsertSaleRe fills param1 by ref; the slots are read by position below and a
                // missing slot becomes null.
                _salesDI.InsertSaleRe(SheetNo, ref param1);
                insertSale = false;
                // The order result is saved whatever Ret is, so both success and failure can be
                // replayed by later calls.
                _salesDI.DeleteOrderResult(SheetNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp
                {
                    SheetNo = SheetNo,
                    FlowNo = param1[0]?.ToString(),
                    VipNo = param1[1]?.ToString(),
                    NewJf = param1[2]?.ToString(),
                    TotalJf = param1[3]?.ToString(),
                    Ret = param1[4]?.ToString(),
                    Msg = param1[5]?.ToString()
                });
                var reModel = new MaPrInsertPosSaleReResp();
                reModel.FlowNo = param1[0]?.ToString();
                reModel.VipNo = param1[1]?.ToString();
                reModel.NewJf = param1[2]?.ToString();
                reModel.TotalJf = param1[3]?.ToString();
                reModel.Ret = param1[4]?.ToString();
                reModel.Msg = param1[5]?.ToString();
                // Only the exact string "0" counts as failure. For example, Ret "0" with Msg "x"
                // returns Fail "-16", "x", and the response still carries the flow and points
                // fields. A null or any other Ret returns Success.
                if (reModel.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(rmodel, "-16", reModel.Msg, reModel);
                }
                return CommonDealReturnModel.Success(rmodel, reModel);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // The special message needs three things: the exception came from InsertSaleRe,
                // some pay line has a PayWay equal to "D" after trimming (an exact match, unlike
                // the Contains check above), and the message contains a timeout word. It then
                // tells the caller that the member payment went through but posting timed out, so
                // the sale must not be settled again.
                if (insertSale)
                {
                    if (req?.MaPrInsertPosSaleModel?.SalesPayDetail?.Exists(x => x.PayWay?.Trim() == "D") == true)
                    {
                        if (ex.Message.Contains("超时") || ex.Message.Contains("timeout"))
                        {
                            return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-9", "会员支付成功但转单超时，请稍后留意erp是否接收到此单，本单无需重新结算");
                        }
                    }
                }
                // Every other exception returns "-9" with the raw exception message. Rows already
                // written or charges already made are left as they are.
                return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-9", ex.Message);
            }
        }


        /// <summary>
        /// 支付操作，用于PosManageBll.Asnx等三个文件
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [CustomerValidate(CustomValidationType.Service, ShareStr = "Submit", SheetNoColumnName = "SalesMaster.SheetNo", MsgInfo = "单号")]
        public ReturnModel<MaPrInsertPosSaleReResp> PayOrder3(MaPrInsertPosSaleReReq req)
        {
            // Data is filled in up front, so even the "-9" failure path returns a non-null
            // response object.
            ReturnModel<MaPrInsertPosSaleReResp> rmodel = new ReturnModel<MaPrInsertPosSaleReResp>() { Data = new MaPrInsertPosSaleReResp() };
            // The lock is taken before the try and released in finally, so concurrent calls for
            // one sheet run one after another and the second one's replay check sees the first
            // one's stored result. If req or SalesMaster is null, this line throws outside the
            // catch.
            Monitor.Enter(LockHelper.GetLock(req.SalesMaster.SheetNo));
            try
            {
                // This is the same replay check as in InsertFlowData, with no member-number
                // condition, so it applies to every sheet.
                var sale = _salesDI.GetOrderResult(req?.SalesMaster?.SheetNo)?.FirstOrDefault();
                if (sale != null)
                {
                    var amodel = new MaPrInsertPosSaleReResp();
                    amodel.FlowNo = sale.FlowNo;
                    amodel.Ret = sale.Ret;
                    amodel.Msg = sale.Msg;
                    amodel.NewJf = sale.NewJf;
                    amodel.TotalJf = sale.TotalJf;
                    amodel.VipNo = sale.VipNo;
                    if (sale.Ret == "0")
                    {
                        return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-16", sale.Msg, amodel);
                    }
                    return CommonDealReturnModel.Success<MaPrInsertPosSaleReResp>(rmodel, amodel, 1, 0, "接口已经调用成功，不能再次调用");
                }
                // The backup master's fields are read directly, so a missing backup record throws
                // and comes back as "-9" from the catch below.
                var masterBak = _salesDI.GetMasterBakBySheetNo(req.SalesMaster.SheetNo);
                var detailBak = _salesDI.GetDetailBakBySheetNo(req.SalesMaster.SheetNo);
                var payBak = req.SalesPayDetail;
                MaPrInsertPosSaleReReq saleAllReq = new MaPrInsertPosSaleReReq();
                saleAllReq.SalesMaster = new MaTSalessMasterReq()
                {
                    BranchNo = masterBak.BranchNo,
                    CashierNo = masterBak.CashierNo,
                    CashNo = masterBak.CashNo,
                    Memo = masterBak.Memo,
                    OperDate = masterBak.OperDate,
                    SaleAmt = masterBak.SaleAmt,
                    SaleWay = masterBak.SaleWay,
                    SheetNo = masterBak.SheetNo,
                    SourceSheetNo = masterBak.SourceSheetNo,
                    UpFlag = masterBak.UpFlag,
                    VipNo = masterBak.VipNo,
                    userId = masterBak.member_id
                };
                saleAllReq.SalesDetail = detailBak;
                saleAllReq.SalesPayDetail = payBak;
                // The three tables are cleared for this sheet before writing, so a retry replaces
                // earlier rows.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", req.SalesMaster.SheetNo);

                // All inserts use the incoming request, not the backup records loaded above.
                _salesDI.InsertSalessMaster(req.SalesMaster);
                if (req.SalesDetail != null && req.SalesDetail.Count > 0)
                {
                    foreach (var item in req.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(item);
                    }
                }
                if (req.SalesPayDetail != null && req.SalesPayDetail.Count > 0)
                {
                    foreach (var item in req.SalesPayDetail)
                    {
                        if (!string.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                        {
                            // Points lines get the master's deducted points and member number
                            // before insert, as in InsertFlowData.
                            item.DeductJf = req.SalesMaster.DeductJf.ToString();
                            item.TradeNo = req.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(item);
                    }
                }
                object[] param1 = new object[6];
                // No posting flag is kept here, so an exception from InsertSaleRe, timeouts
                // included, comes back with its raw message.
                _salesDI.InsertSaleRe(req.SalesMaster.SheetNo, ref param1);
                // The result is stored under this sheet number whatever Ret is, so the replay
                // check returns it on any later call.
                _salesDI.DeleteOrderResult(req.SalesMaster.SheetNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp
                {
                    SheetNo = req.SalesMaster.SheetNo,
                    FlowNo = param1[0]?.ToString(),
                    VipNo = param1[1]?.ToString(),
                    NewJf = param1[2]?.ToString(),
                    TotalJf = param1[3]?.ToString(),
                    Ret = param1[4]?.ToString(),
                    Msg = param1[5]?.ToString()
                });
                var reModel = new MaPrInsertPosSaleReResp();
                reModel.FlowNo = param1[0]?.ToString();
                reModel.VipNo = param1[1]?.ToString();
                reModel.NewJf = param1[2]?.ToString();
                reModel.TotalJf = param1[3]?.ToString();
                reModel.Ret = param1[4]?.ToString();
                reModel.Msg = param1[5]?.ToString();
                // Ret "0" gives Fail "-16" with the filled response attached; any other value
                // gives Success.
                if (reModel.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(rmodel, "-16", reModel.Msg, reModel);
                }
                return CommonDealReturnModel.Success(rmodel, reModel);
            }
            catch (Exception ex)
            {
                // The error is logged and turned into "-9"; the lock is still released by finally.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertPosSaleReResp>(rmodel, "-9", ex.Message);
            }
            finally
            {
                // GetLock is called again with the same sheet number, so the object it returns
                // must be the same one that was entered.
                Monitor.Exit(LockHelper.GetLock(req.SalesMaster.SheetNo));
            }
        }

    }
}
