/*
 * Serves the PDA, self-checkout and register endpoints by turning each request into a ReturnModel,
 * or into a JSON string when the endpoint forwards raw HTTP bodies. Most methods recompute the
 * signature with EncryptHelper.ValidateSig and reject a mismatch, but only when the caller sent a
 * non-empty sig. Some delegate to RunDISameMethodWithSig, some post the request to the PDA web API
 * under AppConfigHelper._pdaUrl, and others call _pdaDI procedures whose ref object arrays carry a
 * ret code and a message, where a ret of "0" means failure. InserOrderAndCost depends on order:
 * VipPayRecordSync must succeed before the sale goes to UploadSecondRequest, and ZhongTai tenants
 * branch off to separate flows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using Selrolio.Model.Erp;
using Selrolio.Model.Sys;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using System.Transactions;
using Selrolio.Model.Erp.PDA;
using System.Data.SqlClient;
using Selrolio.BI.PDA.Promotion;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.BI.PDA
{
    /// <summary>
    /// PDABI
    /// </summary>
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// 获取自助购机必要参数配置
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<SelfBuyBasicNecessaryInfoResponse> GetSelfBuyBasicNecessaryInfo(SelfBuyBasicNecessaryInfoRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<SelfBuyBasicNecessaryInfoResponse> rm = new ReturnModel<SelfBuyBasicNecessaryInfoResponse>();

            try
            {
                // The signature is compared only when req.sig is non-empty, so a request with a
                // null or empty sig skips this check; a mismatch fails with "-29".
                var sigObj = EncryptHelper.ValidateSig(req);
                if (!String.IsNullOrEmpty(req.sig) && sigObj != req.sig)
                    return CommonDealReturnModel.Fail<SelfBuyBasicNecessaryInfoResponse>(rm, "-29", "签名错误");

                // The imei is both the device identity passed to GetMachineCode and the ss_no used
                // to register the cash terminal below, so it is required before either call.
                if (string.IsNullOrWhiteSpace(req.imei))
                {
                    throw new Exception("获取设备编号时，imei不能为空");
                }

                var deviceInfoReq = new DeviceInfoRequest
                {
                    access_token = req.access_token,
                    appversion = req.appversion,
                    imei = req.imei,
                    phonemodel = req.phonemodel,
                    screensize = req.screensize,
                    systemversion = req.systemversion
                };

                // ProductCodeForPDA and productIdExt are read from the Data of this result; any
                // exception on the way, like the imei check above, lands in the catch and becomes
                // a "-9" failure.
                var machineCodeRes = GetMachineCode(deviceInfoReq, isWcfDuplex);
                var obj = new SelfBuyBasicNecessaryInfoResponse
                {
                    BranchNo = req.branchno,
                    CustId = this._sysLogChannel.custId,
                    ProductCodeForPDA = machineCodeRes.Data.ProductCodeForPDA,
                    productIdExt = machineCodeRes.Data.productIdExt
                };

                // RegeditCash fills the one-slot array by ref, and slot 0 holds the terminal id;
                // if it stays null, PosId is null rather than an error.
                object[] ret = new object[1];
                _pdaDI.RegeditCash(new SsPrRegeditCashRequest { branch_no = req.branchno, ss_no = req.imei }, ref ret);
                obj.PosId = ret[0]?.ToString();

                //获取门店名称
                var branchLst = _pdaDI.GetBitBranchInfoList(new BitBranchInfoRequest { row_version = "-1", access_token = req.access_token, sig = "" });
                // The full branch list is fetched (row_version "-1") and filtered by branch_no;
                // when no branch matches, BranchName is left null.
                obj.BranchName = branchLst?.Where(r => r.branch_no == obj.BranchNo)?.FirstOrDefault()?.branch_name;

                //获取支付账号以及商户logo
                string urlPDA = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/PayAccountAndLogoSelfBuy";
                // PostHttpWithToken returns a tuple: Item1 is the success flag and Item2 is the
                // response body on success or the error text on failure.
                var respWithAccAndLogo = HttpHelper.PostHttpWithToken(_sysLogChannel, urlPDA, JsonHelper.ToJsonStr(new PayAccountRequest { access_token = req.access_token, BranchNo = req.branchno, CustId = obj.CustId, sig = "" }));
                if (respWithAccAndLogo.Item1)
                {
                    var data = JsonHelper.ToJsonT<ReturnModel<Model.Api.PayAccountSetPostDataAndLogo>>(respWithAccAndLogo.Item2)?.Data;
                    obj.MchId = data?.MchId;
                    obj.CustLogo = data?.CustLogo;
                }
                else
                {
                    // A failed payment-account call fails the whole response with "-9", even
                    // though the machine, POS and branch fields were already filled.
                    return CommonDealReturnModel.Fail<SelfBuyBasicNecessaryInfoResponse>(rm, "-9", respWithAccAndLogo.Item2);
                }

                return CommonDealReturnModel.Success<SelfBuyBasicNecessaryInfoResponse>(rm, obj);
            }
            catch (Exception ex)
            {
                return CommonDealReturnModel.Fail<SelfBuyBasicNecessaryInfoResponse>(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取调库申请单列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<TransferRequestMasterResp>> GetTransferRequestMasterList(TransferRequestMasterRequest req, bool isWcfDuplex = false)
        {
            // The current method's own name is handed to the helper, so renaming this method
            // changes the name the helper receives; the sibling wrappers below work the same way.
            return this.RunDISameMethodWithSig<TransferRequestMasterRequest, List<TransferRequestMasterResp>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取调库申请单明细列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<TransferRequestDetailResp>> GetTransferRequestDetailList(TransferRequestDetailRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<TransferRequestDetailRequest, List<TransferRequestDetailResp>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 上传门店发起的调库单
        /// </summary>
        /// <returns></returns>
        public ReturnModel<int> TransferRequestUpload(TransferRequestRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<TransferRequestRequest, int>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取单抬头列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<BegGoodsFormMaster>> GetBegGoodsFormMasterList(BegGoodsFormRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<BegGoodsFormRequest, List<BegGoodsFormMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取单明细列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<BegGoodsFormDetail>> GetBegGoodsFormDetailList(BegGoodsFormRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<BegGoodsFormRequest, List<BegGoodsFormDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 获取自助购打印配置
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetPrintSettingSelfBuy(PrintTmpSettingRequest req, bool isWcfDuplex = false)
        {
            // Because this method returns a string, the "-10" signature failure is serialized to
            // JSON instead of being returned as a ReturnModel.
            var sigObj = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && sigObj != req.sig)
                return JsonHelper.ToJsonStr( CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误"));

            string url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetPrintSettingSelfBuy";
            // On success the remote body is returned unchanged, so callers get whatever JSON the
            // PDA API produced; on failure the error text is wrapped in a serialized "-9"
            // ReturnModel<string>.
            var resp1 = HttpHelper.PostHttpWithToken(this._sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (resp1.Item1)
            {
                return resp1.Item2;
            }
            else
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", resp1.Item2));
            }
        }

        /// <summary>
        /// 获取扫码购打印模板配置
        /// </summary>
        /// <returns></returns>
        public string GetPrintSettingScanQRBuy(PrintTmpSettingRequest req, bool isWcfDuplex = false)
        {
            var sigObj = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && sigObj != req.sig)
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误"));

            // Same flow as GetPrintSettingSelfBuy; only the endpoint path differs.
            string url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetPrintSettingScanQRBuy";
            var resp1 = HttpHelper.PostHttpWithToken(this._sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (resp1.Item1)
            {
                return resp1.Item2;
            }
            else
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", resp1.Item2));
            }
        }

        /// <summary>
        /// 获取收银端-零售开单打印模板配置
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetPrintSettingLingShouKaiDan(PrintTmpSettingRequest req, bool isWcfDuplex = false)
        {
            var sigObj = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && sigObj != req.sig)
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误"));

            // Same flow again, posting to the retail-order print template endpoint.
            string url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetPrintSettingLingShouKaiDan";
            var resp1 = HttpHelper.PostHttpWithToken(this._sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (resp1.Item1)
            {
                return resp1.Item2;
            }
            else
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", resp1.Item2));
            }
        }

        /// <summary>
        /// 获取销售订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<SsPrPickSale2> GetSsPrPickSale2(SsPrPickSaleRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<SsPrPickSale2> rm = new ReturnModel<SsPrPickSale2>();
            // The lists and master are created up front, so callers get empty collections rather
            // than nulls when a query returns no rows.
            SsPrPickSale2 ppsDetail = new SsPrPickSale2();
            ppsDetail.paydetail = new List<SsPrPickPayDetail>();
            ppsDetail.saledetail = new List<SsPrPickSaleDetail>();
            ppsDetail.salemaster = new SsPrPickSaleMaster();

            try
            {
                // 如果本地缓存没有数据，那么先存入本地缓存
                if (!_saleOrderDI.IsExistsSsPrPickSaleMaster(req.flow_no))
                {
                    var newReq = new MiniProgramRequest
                    {
                        BranchNo = req.branch_no,
                        CustId = req.custid,
                        OrderId = req.flow_no
                    };
                    GetOrderInfoAndPayInfo(newReq, isWcfDuplex);
                }

                // Each of the three queries fills a two-slot array by ref: slot 0 is the ret code
                // and slot 1 the message, both copied into the response.
                object[] masterRetMsg = new object[2];
                List<SsPrPickSaleMaster> m_list = _pdaDI.GetSsPrPickSaleMaster(req.flow_no, ref masterRetMsg);
                ppsDetail.salemaster_ret = masterRetMsg[0]?.ToString();
                ppsDetail.salemaster_msg = masterRetMsg[1]?.ToString();

                // Only the first master row is kept, even if the query returns several.
                if (m_list != null && m_list.Count() > 0)
                    ppsDetail.salemaster = m_list.FirstOrDefault();

                object[] detailRetMsg = new object[2];
                List<SsPrPickSaleDetail> d_list = _pdaDI.GetSsPrPickSaleDetail(req.flow_no, ref detailRetMsg);
                ppsDetail.saledetail_ret = detailRetMsg[0]?.ToString();
                ppsDetail.saledetail_msg = detailRetMsg[1]?.ToString();

                if (d_list != null && d_list.Count() > 0)
                    ppsDetail.saledetail = d_list;

                object[] payRetMsg = new object[2];
                List<SsPrPickPayDetail> p_list = _pdaDI.GetSsPrPickSalePays(req.flow_no, ref payRetMsg);
                ppsDetail.paydetail_ret = payRetMsg[0]?.ToString();
                ppsDetail.paydetail_msg = payRetMsg[1]?.ToString();

                if (p_list != null && p_list.Count() > 0)
                    ppsDetail.paydetail = p_list;

                // If any of the three ret codes is "0", the call fails with "-16" but still
                // returns the partly filled ppsDetail; the message always comes from the master
                // query.
                if (ppsDetail.salemaster_ret == "0" || ppsDetail.saledetail_ret == "0" || ppsDetail.paydetail_ret == "0")
                {
                    return CommonDealReturnModel.Fail(rm, "-16", ppsDetail.salemaster_msg, ppsDetail);
                }

                return CommonDealReturnModel.Success(rm, ppsDetail);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取折扣记录
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<VipPayResponse> GetVipPayDetail(VipPayRequest req, bool isWcfDuplex = false)
        {
            return this.RunDISameMethodWithSig<VipPayRequest, VipPayResponse>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 同步VIP支付明细
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> VipPayRecordSync(VipPayInfoRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();

            //中台会员，需要抛至中台
            if (ZhongTaiBI.IsZhongTai(this._sysLogChannel))
            {
                // The amount is converted to cents by multiplying by 100 and casting to int, which
                // truncates: a PayAmt of 12.345 gives 1234.5 and then 1234.
                int re = (int)(req.PayAmt * 100);
                var zhResp = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(this._sysLogChannel).ZhongTaiVipPay(req.CardNo, re, req.OrderNo, req.BranchNo, req.CashierNo, 0, 2, "");

                if (zhResp.Item1)
                    return CommonDealReturnModel.Success(rm, zhResp.Item2);
                else
                {
                    // The ZhongTai response text is used both as the failure message and as the
                    // data.
                    return CommonDealReturnModel.Fail(rm, "-9", zhResp.Item2, zhResp.Item2);
                }
            }

            try
            {
                // InsertVipCost returns a tuple whose Item1 is success and Item2 the text returned
                // to the caller; a false Item1 maps to "-16".
                var resp = _pdaDI.InsertVipCost<string>(req, null, null);
                if (resp.Item1)
                    return CommonDealReturnModel.Success(rm, resp.Item2);
                else
                    return CommonDealReturnModel.Fail(rm, "-16", resp.Item2);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取部门和密钥
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetSectorAndPwd(SectorAndPwdRequest req, bool isWcfDuplex = false)
        {
            // Same signature-then-forward pattern as the print-setting methods, with "-10" for a
            // bad signature and "-9" for a failed post.
            var sigObj = EncryptHelper.ValidateSig(req);
            if (!String.IsNullOrEmpty(req.sig) && sigObj != req.sig)
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-10", "签名错误"));

            string url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetSectorAndPwd";
            var resp1 = HttpHelper.PostHttpWithToken(this._sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (resp1.Item1)
            {
                return resp1.Item2;
            }
            else
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(new ReturnModel<string>(), "-9", resp1.Item2));
            }
        }

        /// <summary>
        /// 订单信息查询
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<RefundGoodsDTO> GetRefundGoodsLst(RefundGoodsRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<RefundGoodsDTO> rm = new ReturnModel<RefundGoodsDTO>();
            try
            {
                // The procedure fills five output slots: 0 the refund amount, 1 the trade number,
                // 2 the source number, 3 the ret code and 4 the message.
                object[] output = new object[5];
                var returnLst = _pdaDI.GetRefundGoodsLst(req, ref output);
                // A ret of "0" is turned into an exception so that it is logged and returned as
                // "-9" with the procedure's message.
                if (output[3].ToString() == "0")
                    throw new Exception(output[4].ToString());
                else
                {
                    var dto = new RefundGoodsDTO();
                    dto.RefundGoodsLst = returnLst;
                    dto.RetAmt = output[0]?.ToString();
                    dto.TradeNo = output[1]?.ToString();
                    dto.SourceNo = output[2]?.ToString();
                    return CommonDealReturnModel.Success<RefundGoodsDTO>(rm, dto);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<RefundGoodsDTO>(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 同步和会员微信账号的关系
        /// </summary>
        public ReturnModel<SsPrUpdateVipOpenid> SsPrUpdateVipOpenid(SsPrUpdateVipOpenidRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<SsPrUpdateVipOpenid> rm = new ReturnModel<SsPrUpdateVipOpenid>();
            try
            {
                // Slot 0 receives the ret code and slot 1 the message; a ret of "0" fails with
                // "-16" but still returns the filled resp.
                object[] ret_msg = new object[2];
                _pdaDI.SsPrUpdateVipOpenid(req, ref ret_msg);
                SsPrUpdateVipOpenid resp = new SsPrUpdateVipOpenid();
                resp.ret = ret_msg[0]?.ToString();
                resp.msg = ret_msg[1]?.ToString();
                if (resp.ret == "0")
                    return CommonDealReturnModel.Fail(rm, "-16", resp.msg, resp);
                return CommonDealReturnModel.Success(rm, resp);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// Thin alias that forwards unchanged to GetPromotion.
        /// </summary>
        public ReturnModel<PromotionRespForApi> GetSingleItemPromotion(ItemPriceReq req, bool isWcfDuplex = false)
        {
            return GetPromotion(req, isWcfDuplex);
        }

        public ReturnModel<PromotionRespForApi> GetPromotion(ItemPriceReq req, bool isWcfDuplex = false)
        {
            ReturnModel<PromotionRespForApi> rm = new ReturnModel<PromotionRespForApi>() { Data = new PromotionRespForApi() };
            try
            {
                // Only productCode "2" or "27" may use this pricing call; any other code throws
                // and returns "-9".
                if (this._sysLogChannel.productCode != "2" && this._sysLogChannel.productCode != "27")
                {
                    throw new Exception("当前app版本，不支持此取价接口");
                }

                // Branch and VIP number are stamped onto every item in place, changing the
                // caller's list, because the promotion engine reads them per item rather than from
                // the request.
                req.itemlist.ForEach(r =>
                {
                    r.branchno = req.branchno;
                    r.vipno = req.vipno;
                });
                var re = SalePromotionMain.GetPromotionRespForApi(this._sysLogChannel, req.itemlist);
                return CommonDealReturnModel.Success(rm, re);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 单据抬头明细+支付信息+VIP积分本次消费
        /// </summary>
        /// <param name="req1"></param>
        /// <returns></returns>
        public ReturnModel<SsPrInsertPosSaleRe> InserOrderAndCost(MaPrVipCostAndPayReq req1, bool isWcfDuplex = false)
        {
            // ZhongTai tenants take a separate path, and isWcfDuplex is always passed as false
            // whatever the caller gave.
            if (ZhongTaiBI.IsZhongTai(this._sysLogChannel))
            {
                return this.InserOrderAndCostZT(req1, false);
            }

            ReturnModel<SsPrInsertPosSaleRe> rm = new ReturnModel<SsPrInsertPosSaleRe>();
            try
            {
                // GetReqObj turns the incoming request into the pair of sale and VIP-payment
                // requests used below.
                var req = GetReqObj(req1);
                SysLogHelper.Info(this._sysLogChannel, "InserOrderAndCost,req:", JsonHelper.ToJsonStr(req));

                // The sale request is adjusted before the points totals are computed and before
                // anything is recorded.
                ReduceApplyItemSubNosSplitForYsZy(req.PosTSalessRequest);

                /* 判断是否需要判断积分：因为以前的报错，有很多时候是不是会员也报错 */
                if (!string.IsNullOrEmpty(req?.PosTSalessRequest?.salesmaster?.vip_no) && (this._sysLogChannel.productCode == "5" || this._sysLogChannel.productCode == "24"))
                {
                    decimal sumdeduct_jf = 0;
                    decimal sumsale_amt = 0;
                    // Only lines with deduct_jf above zero count: a line with deduct_jf 10, price
                    // 5 and qty 2 adds 10 points and 10 to the amount, while a line with deduct_jf
                    // 0 adds nothing; a null price or qty adds 0 to the amount.
                    req?.PosTSalessRequest?.salesdetail?.ForEach(x =>
                    {
                        if (x.deduct_jf > 0)
                        {
                            sumdeduct_jf = sumdeduct_jf + x.deduct_jf ?? 0;
                            sumsale_amt = sumsale_amt + ((x.sale_price * x.sale_qty) ?? 0);
                        }
                    });

                    // The VIP request's amount and points are overwritten only when some points
                    // were deducted and that request exists.
                    if (sumdeduct_jf > 0 && req.VipPayInfoRequest != null)
                    {
                        req.VipPayInfoRequest.sale_amt = sumsale_amt;
                        req.VipPayInfoRequest.deduct_jf = sumdeduct_jf;
                    }
                }


                //记录VIP积分
                var vipResp = VipPayRecordSync(req.VipPayInfoRequest, isWcfDuplex);
                if (vipResp.Success)
                    return UploadSecondRequest(req.PosTSalessRequest);
                else
                    return CommonDealReturnModel.Fail(rm, "-9", vipResp.Message, new SsPrInsertPosSaleRe { ret = "1" });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                // Exceptions also return ret "1", so callers read the same marker whether the VIP
                // record failed or an error was thrown.
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message, new SsPrInsertPosSaleRe { ret = "1" });
            }
        }
    }
}
