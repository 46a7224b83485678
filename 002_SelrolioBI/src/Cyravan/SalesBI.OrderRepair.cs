/*
 * Re-submits backed-up sales orders whose earlier processing did not finish, then, on the
 * non-ZhongTai path, re-runs failed transport-card VIP orders. For each backup master whose live
 * master is not already marked UpFlag "1", it loads the backup detail and pay rows and posts to
 * the PDA GetXQPayInfo endpoint. A reply that succeeds with status "-100" and data fills the
 * FreeFlag "0" pay row, which is combined with the FreeFlag "" rows into a request for
 * ExecuteOrder. The ZhongTai variant also consumes coupons and, when a VipNo is present, uploads
 * the order to obtain integral before ExecuteOrder. Each order has its own try/catch, so one
 * failure is logged and the loop moves on, with a 200 ms pause after each order that completes its
 * try block.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using Selrolio.Model.ZhongTai;
using Selrolio.Model.Erp.PDA;
using Selrolio.BI.ZhongTai;
using System.Linq;
using System.Threading;

namespace Selrolio.BI.Cyravan
{
    public partial class SalesBI : BaseBI
    {
        /// <summary>
        /// Entry point for the repair run. ZhongTai channels are handed over entirely to the _ZT
        /// variant, so the transport-card repair at the end of this method runs only for
        /// non-ZhongTai channels.
        /// </summary>
        public void RepairTheOrderThatAppFailedToCallXQDWT()
        {
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                RepairTheOrderThatAppFailedToCallXQDWT_ZT();
                return;
            }
            // A null list means there is nothing to repair. An empty list simply skips the loop
            // and still reaches the transport-card repair.
            var allMasterBakData = _salesDI.GetAllMasterBakData();
            if (allMasterBakData == null)
                return;
            foreach (var item in allMasterBakData)
            {
                // The order is skipped only when a live master exists and its UpFlag is "1". A
                // missing live master does not skip the order, so orders that were never written
                // are repaired as well.
                var masterOrg = _salesDI.GetMasterBySheetNo(item.SheetNo);
                if (masterOrg != null)
                {
                    if (masterOrg?.UpFlag == "1")
                    {
                        continue;
                    }
                }
                try
                {
                    SysLogHelper.Info(_sysLogChannel, nameof(RepairTheOrderThatAppFailedToCallXQDWT), $" 开始处理单据:{item.SheetNo}");
                    var allDetailBakData = _salesDI.GetDetailBakBySheetNo(item.SheetNo);
                    var allPayDetailBakData = _salesDI.GetPayDetailBakBySheetNo(item.SheetNo);
                    ReturnModel<MaTPayssDetailReq> xQPayInfoResp = null;
                    //------------兑换券
                    var reqXQPayInfoReq = new XQPayInfoReq
                    {
                        AppToXiangQianOrderNo = item.XqBranchLoginNumber,
                        BranchNo = item.BranchNo,
                        CustId = _sysLogChannel.custId,
                        Flag = "CYRAVAN",
                        XddBranchNo = item.XddBranchNo,
                    };
                    // The request carries the backup master's XqBranchLoginNumber, BranchNo and
                    // XddBranchNo together with the channel's custId.
                    var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetXQPayInfo";
                    var resp = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(reqXQPayInfoReq));
                    // When the HTTP call fails (Item1 false), the order is skipped without the 200
                    // ms pause and stays in the backup data for the next run.
                    if (resp.Item1)
                    {
                        xQPayInfoResp = JsonHelper.ToJsonT<ReturnModel<MaTPayssDetailReq>>(resp.Item2);
                    }
                    else
                    {
                        continue;
                    }
                    SysLogHelper.Info(_sysLogChannel, "调用享钱Resp：", JsonHelper.ToJsonStr(xQPayInfoResp));
                    // Only a successful reply with status "-100" and non-null Data rebuilds the
                    // order. Any other reply is just logged, and the order is left for a later
                    // run.
                    if (xQPayInfoResp.Success && xQPayInfoResp.StatusNo == "-100" && xQPayInfoResp.Data != null)
                    {
                        var OtherList = new List<MaTPayssDetailReq>();
                        // Rows with FreeFlag "" are kept unchanged, and only the first FreeFlag
                        // "0" row is updated. For example, pay rows flagged "", "", "0", "1" give
                        // OtherList the two "" rows followed by the updated "0" row, and the "1"
                        // row is dropped.
                        var otherPayList = allPayDetailBakData?.Where(r => r.FreeFlag == "")?.ToList();
                        var XQDetail = allPayDetailBakData?.Where(r => r.FreeFlag == "0")?.FirstOrDefault();
                        // Without a FreeFlag "0" row, the reply data has no row to go into, so the
                        // order is not rebuilt.
                        if (XQDetail == null)
                        {
                            continue;
                        }
                        if (otherPayList.Any())
                        {
                            OtherList.AddRange(otherPayList);
                        }

                        // The amounts, pay way and trade number from the reply overwrite the
                        // backup row object in place before it is appended last to OtherList.
                        XQDetail.PlatformDiscountAmount = xQPayInfoResp.Data.PlatformDiscountAmount;
                        XQDetail.ShopDiscountAmount = xQPayInfoResp.Data.ShopDiscountAmount;
                        XQDetail.UserAmount = xQPayInfoResp.Data.UserAmount;
                        XQDetail.PayWay = xQPayInfoResp.Data?.PayWay;
                        XQDetail.TradeNo = xQPayInfoResp.Data?.TradeNo;
                        XQDetail.PayAmt = xQPayInfoResp.Data.PayAmt;
                        OtherList.Add(XQDetail);
                        //------------
                        var req = new MaPrInsertPosSaleReReq
                        {
                            SalesMaster = new MaTSalessMasterReq
                            {
                                BranchNo = item.BranchNo,
                                CashierNo = item.CashierNo,
                                CashNo = item.CashNo,
                                Memo = item.Memo,
                                OperDate = item.OperDate,
                                SaleAmt = item.SaleAmt,
                                SaleWay = item.SaleWay,
                                SheetNo = item.SheetNo,
                                SourceSheetNo = item.SourceSheetNo,
                                UpFlag = item.UpFlag,
                                VipNo = item.VipNo,
                            },
                            SalesDetail = allDetailBakData,
                            SalesPayDetail = OtherList,
                        };

                        // The returned model is not used here. ExecuteOrder records the outcome
                        // itself in the order-result table, and an existing result row makes it
                        // return early without writing.
                        ExecuteOrder(req);
                    }
                    Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                }
            }

            //补单交通卡订单从积分平台移动到CYEZF
            RepairTransportVipOrderToERPTimeOut();
        }


        /// <summary>
        /// Runs only for YS_ZY series product codes. For each failed transport-card order it calls
        /// InsertSaleRe again and replaces that sheet's result row. The six output slots map in the
        /// same order as in ExecuteOrder: FlowNo, VipNo, NewJf, TotalJf, Ret, Msg.
        /// </summary>
        private void RepairTransportVipOrderToERPTimeOut()
        {
            if (!ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
                return;
            var list = _salesDI.GetTransportVipOrderToERPFail();
            if (list == null)
                return;
            foreach (var item in list)
            {
                try
                {
                    object[] arr = new object[6] { null, null, null, null, null, null };
                    _salesDI.InsertSaleRe(item.SheetNo, ref arr);
                    // Deleting before inserting leaves at most one result row per sheet.
                    _salesDI.DeleteOrderResult(item.SheetNo);
                    _salesDI.InsertOrderResult(
                                                new PosTOrderResultResp
                                                {
                                                    SheetNo = item.SheetNo,
                                                    FlowNo = arr[0]?.ToString(),
                                                    VipNo = arr[1]?.ToString(),
                                                    NewJf = arr[2]?.ToString(),
                                                    TotalJf = arr[3]?.ToString(),
                                                    Ret = arr[4]?.ToString(),
                                                    Msg = arr[5]?.ToString(),
                                                }
                                                );
                    Thread.Sleep(200);
                }
                catch (Exception exp)
                {
                    SysLogHelper.Error(_sysLogChannel, exp);
                }


            }
        }

        #region 中台方法
        /// <summary>
        /// Same flow as the non-ZhongTai repair, with three differences: the pay-info request omits
        /// XddBranchNo, the master carries userId from member_id, and coupon consumption and an
        /// order upload run before ExecuteOrder.
        /// </summary>
        private void RepairTheOrderThatAppFailedToCallXQDWT_ZT()
        {
            var allMasterBakData = _salesDI.GetAllMasterBakData();
            if (allMasterBakData == null)
                return;
            // A single ZhongTaiBI instance is obtained before the loop and reused for every order.
            var zhongTaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
            foreach (var item in allMasterBakData)
            {
                var masterOrg = _salesDI.GetMasterBySheetNo(item.SheetNo);
                if (masterOrg != null)
                {
                    if (masterOrg?.UpFlag == "1")
                    {
                        continue;
                    }
                }
                try
                {
                    SysLogHelper.Info(_sysLogChannel, nameof(RepairTheOrderThatAppFailedToCallXQDWT_ZT), $" 开始处理单据:{item.SheetNo}");
                    var allDetailBakData = _salesDI.GetDetailBakBySheetNo(item.SheetNo);
                    var allPayDetailBakData = _salesDI.GetPayDetailBakBySheetNo(item.SheetNo);
                    ReturnModel<MaTPayssDetailReq> xQPayInfoResp = null;
                    //------------兑换券
                    var reqXQPayInfoReq = new XQPayInfoReq
                    {
                        AppToXiangQianOrderNo = item.XqBranchLoginNumber,
                        BranchNo = item.BranchNo,
                        CustId = _sysLogChannel.custId,
                        Flag = "CYRAVAN",
                    };
                    var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetXQPayInfo";
                    var resp = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(reqXQPayInfoReq));
                    if (resp.Item1)
                    {
                        xQPayInfoResp = JsonHelper.ToJsonT<ReturnModel<MaTPayssDetailReq>>(resp.Item2);
                    }
                    else
                    {
                        continue;
                    }
                    SysLogHelper.Info(_sysLogChannel, "调用享钱Resp：", JsonHelper.ToJsonStr(xQPayInfoResp));
                    if (xQPayInfoResp.Success && xQPayInfoResp.StatusNo == "-100" && xQPayInfoResp.Data != null)
                    {
                        var OtherList = new List<MaTPayssDetailReq>();
                        var otherPayList = allPayDetailBakData?.Where(r => r.FreeFlag == "")?.ToList();
                        var XQDetail = allPayDetailBakData?.Where(r => r.FreeFlag == "0")?.FirstOrDefault();
                        if (XQDetail == null)
                        {
                            continue;
                        }
                        if (otherPayList.Any())
                        {
                            OtherList.AddRange(otherPayList);
                        }

                        XQDetail.PlatformDiscountAmount = xQPayInfoResp.Data.PlatformDiscountAmount;
                        XQDetail.ShopDiscountAmount = xQPayInfoResp.Data.ShopDiscountAmount;
                        XQDetail.UserAmount = xQPayInfoResp.Data.UserAmount;
                        XQDetail.PayWay = xQPayInfoResp.Data?.PayWay;
                        XQDetail.TradeNo = xQPayInfoResp.Data?.TradeNo;
                        XQDetail.PayAmt = xQPayInfoResp.Data.PayAmt;
                        OtherList.Add(XQDetail);
                        //------------
                        var req = new MaPrInsertPosSaleReReq
                        {
                            SalesMaster = new MaTSalessMasterReq
                            {
                                BranchNo = item.BranchNo,
                                CashierNo = item.CashierNo,
                                CashNo = item.CashNo,
                                Memo = item.Memo,
                                OperDate = item.OperDate,
                                SaleAmt = item.SaleAmt,
                                SaleWay = item.SaleWay,
                                SheetNo = item.SheetNo,
                                SourceSheetNo = item.SourceSheetNo,
                                UpFlag = item.UpFlag,
                                VipNo = item.VipNo,
                                userId = item.member_id,
                            },
                            SalesDetail = allDetailBakData,
                            SalesPayDetail = OtherList,
                        };

                        #region 优惠券处理 优惠
                        // Coupons are consumed using the full backup pay list, including rows with
                        // any FreeFlag, and this happens before the upload and before the local
                        // write.
                        zhongTaiBI.ZhongTaiConsumeCouponCYRAVAN(allPayDetailBakData, req.SalesMaster);
                        #endregion end
                        // The upload runs only when the master has a non-blank VipNo. Without one,
                        // the tuple (true, "", null) is used, so no integral is read on the next
                        // line.
                        var uploadOrderResult = string.IsNullOrWhiteSpace(req?.SalesMaster?.VipNo) ?
                            Tuple.Create(true, "", (UploadOrderRespose)null) :
                            zhongTaiBI.ZhongTaiOrderUploadCYRAVAN(req, req.SalesMaster.SheetNo, req.SalesMaster.userId, req.SalesMaster.CashierNo);
                        // Convert.ToInt32 of a null value returns 0, so NewJf is 0 when there is
                        // no VipNo or when the upload reply has no data. The upload's success flag
                        // is not checked before ExecuteOrder.
                        req.SalesMaster.NewJf = Convert.ToInt32(uploadOrderResult.Item3?.integral);

                        ExecuteOrder(req);
                    }
                    Thread.Sleep(200);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                }
            }
        }

        #endregion

    }
}
