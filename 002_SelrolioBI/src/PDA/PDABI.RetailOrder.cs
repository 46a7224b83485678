/*
 * Handles retail orders from PDA and self-service devices: promotion lookup routed by the
 * channel's productCode, a two-stage order write (UploadFirstRequest, then UploadSecondRequest),
 * and a ZhongTai path that settles member payment and coupons remotely before the local write. On
 * the ZhongTai paths, coupons are confirmed first, then the order is uploaded to ZhongTai, and the
 * points it returns are set on the order before UploadSecondRequest and copied into the response.
 * All methods read _sysLogChannel for logging, productCode and branch data.
 * ReduceApplyItemSubNosSplitForYsZy is called before every upload so each stage sees the same
 * adjusted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using Selrolio.Model.Erp.PDA;
using System.Data.SqlClient;
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.DI.Sys;
using Selrolio.DI.PDA;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.BI.PDA.PromotionNew;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.ZhongTai;
using System.IO;
using System.Reflection;

namespace Selrolio.BI.PDA
{
    /// <summary>
    /// PDA电子秤相关接口
    /// </summary>
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// 中台会员支付接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private ReturnModel<SsPrInsertPosSaleRe> InserOrderAndCostZT(MaPrVipCostAndPayReq req1, bool isWcfDuplex = false)
        {
            // Factor for converting decimal amounts to integer cents in coupon calls; for example
            // 12.34 * 100 = 1234.
            int yuanToFen = 100;
            var returnModel = new ReturnModel<SsPrInsertPosSaleRe>();
            try
            {
                // GetReqObj converts req1 into the combined request whose VipPayInfoRequest and
                // PosTSalessRequest parts drive everything below.
                VipPayAndCostRequest req = GetReqObj(req1);

                SysLogHelper.Info(_sysLogChannel, "InserOrderAndCostZT,req:", JsonHelper.ToJsonStr(req));
                ZhongTaiBI zhongtaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);

                // The member payment is recorded first. Its Data becomes the ZhongTai order number
                // for coupon confirmation, upload and the returned msg. If it fails, nothing else
                // runs and a "-3" failure with ret "1" is returned.
                var result = VipPayRecordSync(req.VipPayInfoRequest);
                if (result.Success)
                {
                    var zhongTaiOrderNo = result.Data;
                    // Wrapping both sides in commas matches pay_way exactly "D" and not values
                    // that merely contain D. Only the first such pay line gets the card number as
                    // trade_no and vip_no.
                    var detailRequest = req.PosTSalessRequest?.salespaydetail?.Where(x => ",D,".Contains("," + x.pay_way + ",")).FirstOrDefault();
                    if (detailRequest != null)
                    {
                        detailRequest.trade_no = req.VipPayInfoRequest.CardNo;
                        detailRequest.vip_no = req.VipPayInfoRequest.CardNo;
                    }
                    // The order is marked paid before either upload sees it.
                    req.PosTSalessRequest.PayFlag = "1";
                    //优惠券核销
                    if (req.PosTSalessRequest.salespaydetail.Any(u => u.pay_way == "U"))
                    {
                        // useAmt starts as the sale amount in cents, and each coupon line's amount
                        // is subtracted, clamped at zero. For example, sale 50.00 with coupons
                        // 10.00 and 45.00 gives 5000 → 4000 → -500 → 0.
                        int useAmt = Convert.ToInt32(req.PosTSalessRequest.salesmaster.sale_amt * yuanToFen);
                        List<ZTCoupon> couponIds = new List<ZTCoupon>();
                        foreach (var detail in req.PosTSalessRequest.salespaydetail.Where(u => u.pay_way == "U").ToList())
                        {
                            useAmt = useAmt - Convert.ToInt32(detail.pay_amt * yuanToFen);
                            if (useAmt < 0)
                            {
                                useAmt = 0;
                            }
                            // A coupon line's trade_no must hold a numeric coupon id. A
                            // non-numeric value throws here and ends in the catch block's "-3"
                            // failure.
                            couponIds.Add(new ZTCoupon() { couponId = Convert.ToInt32(detail.trade_no) });
                        }
                        var confirmCouponResult = zhongtaiBI.ZhongTaiConfirmConsumeCoupon(zhongTaiOrderNo, req.PosTSalessRequest.salesmaster.userId, couponIds, req.PosTSalessRequest.salesmaster.branch_no, req.PosTSalessRequest.salesmaster.cashier_no, useAmt);
                        // A failed confirmation is not treated as an error; it only skips this log
                        // line, and the order is still uploaded.
                        if (confirmCouponResult.Item1)
                        {
                            var confirmCouponResponse = confirmCouponResult.Item2;
                            var confirmCouponId = confirmCouponResponse.coupon?.FirstOrDefault()?.couponId;
                            SysLogHelper.Info(_sysLogChannel, "PDA:会员余额支付 VipCostZiZhuGouUpload:", $" 核销优惠券成功，核销券号{confirmCouponId}");
                        }
                    }
                    ReduceApplyItemSubNosSplitForYsZy(req.PosTSalessRequest);
                    //优惠券核销成功之后，最后上传中台
                    var uploadOrderResult = zhongtaiBI.ZhongTaiOrderUpload(req.PosTSalessRequest, zhongTaiOrderNo, req.PosTSalessRequest.salesmaster.userId, req.VipPayInfoRequest.CashierNo);
                    SysLogHelper.Info(_sysLogChannel, "PDA:上传订单返回结果:", $" zhongTaiOrderNo:{zhongTaiOrderNo} uploadOrderResult {JsonHelper.ToJsonStr(uploadOrderResult)} ");

                    // When the upload returned no Item3, Convert.ToInt32 receives null and yields
                    // 0.
                    req.PosTSalessRequest.salesmaster.newJf = Convert.ToInt32(uploadOrderResult.Item3?.integral);
                    var uploadResult = UploadSecondRequest(req.PosTSalessRequest);
                    uploadResult.Data.vip_no = req.PosTSalessRequest.salesmaster.vip_no;
                    // Points fields are returned as strings, or "0" each when ZhongTai gave no
                    // points result.
                    if (uploadOrderResult.Item3 != null)
                    {
                        uploadResult.Data.new_jf = uploadOrderResult.Item3.integral.ToString();
                        uploadResult.Data.total_jf = uploadOrderResult.Item3.totalIntegral.ToString();
                        uploadResult.Data.deservedIntegral = uploadOrderResult.Item3.deservedIntegral.ToString();
                        uploadResult.Data.overIntegralLimit = uploadOrderResult.Item3.overIntegralLimit.ToString();
                    }
                    else
                    {
                        uploadResult.Data.new_jf = "0";
                        uploadResult.Data.total_jf = "0";
                        uploadResult.Data.deservedIntegral = "0";
                        uploadResult.Data.overIntegralLimit = "0";
                    }
                    // The msg field carries the ZhongTai order number back to the caller.
                    uploadResult.Data.msg = zhongTaiOrderNo;
                    SysLogHelper.Info(_sysLogChannel, "PDA:VipCostZiZhuGouUpload 会员支付:", "flowNo " + uploadResult.Data.flow_no + " zhongTaiOrderNo:" + zhongTaiOrderNo + " 返回结果:" + JsonHelper.ToJsonStr(uploadResult));
                    return CommonDealReturnModel.Success(returnModel, uploadResult.Data);
                }
                else
                {
                    return CommonDealReturnModel.Fail(returnModel, "-3", result.Message, new SsPrInsertPosSaleRe() { ret = "1" });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from coupon id parsing or a downstream call, is
                // logged and returned in the same failure shape as a payment failure.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(returnModel, "-3", ex.Message, new SsPrInsertPosSaleRe() { ret = "1" });

            }
        }
        /// <summary>
        /// 促销接口调整-自由购
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<PromotionModel> GetNewPromotion(ItemPriceReq2 req, bool isWcfDuplex = false)
        {
            Stopwatch st = new Stopwatch();
            st.Start();
            // Cached count of consecutive ERP push errors. At 6 or more, every promotion request
            // is refused before any product dispatch.
            if ((CacheHelper.Get<int>(_sysLogChannel, "totalPushOrderToErpErrorCount")) >= 6)
            {             
                return CommonDealReturnModel.Fail<PromotionModel>(new ReturnModel<PromotionModel>(), "-9", "连续推单错误次数超过6次，请联系系统管理员处理", null);
            }
            // productCode selects the promotion implementation. Codes 2 and 27 must first pass a
            // branch check.
            if (_sysLogChannel.productCode == "2" ||
               _sysLogChannel.productCode == "27")
            {
                // The branch check result is cached per requested branch. Only a passing result
                // ("1") is stored, so a failing branch is rechecked through _saleOrderDI on every
                // call.
                string str = CacheHelper.Get<string>(_sysLogChannel, "PDACheckBr" + req.branchno?.Trim());
                if (string.IsNullOrWhiteSpace(str))
                {
                    var result = _saleOrderDI.CheckMidBrAndOrderBrForYs(_sysLogChannel.branchNo, req.branchno?.Trim());
                    if (result)
                    {
                        str = "1";
                        CacheHelper.Add(_sysLogChannel, "PDACheckBr" + req.branchno?.Trim(), "1", null);
                    }
                }
                if (str != "1")
                {
                    return CommonDealReturnModel.Fail<PromotionModel>(new ReturnModel<PromotionModel>(), "-9", "请检查自助设备服务器地址与本地机构是否一致，或是归属关系", null);
                }
                // The stopwatch measures only the cache and branch check and is logged at debug
                // level.
                st.Stop();
                var timestr = st.ElapsedMilliseconds;//已执行的毫秒数          
                SysLogHelper.Debug(_sysLogChannel, "PDA:GetNewPromotion", "准备开始执行GetNewPromotionForYS,总共使用了:" + timestr.ToString() + "毫秒 ");
                return BusinessPromotion.GetNewPromotionForYS(_sysLogChannel, req);
            }

            if (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
            {
                return BusinessPromotion.GetNewPromotionForZY(_sysLogChannel, req);
            }
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                return BusinessPromotion.GetNewPromotionForBLDPro(_sysLogChannel, req);
            }
            if (_sysLogChannel.productCode == "22")
            {
                return BusinessPromotion.GetNewPromotionForYD(_sysLogChannel, req);
            }
            // Any productCode not listed above gets this "-9" failure.
            return CommonDealReturnModel.Fail<PromotionModel>(new ReturnModel<PromotionModel>(), "-9", "erp类型不支持新促销", null);
        }

        /// <summary>
        /// PDA写单1请求
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<SsPrInsertPosSaleRe> InsertRetailSelfBuy1(PosTSalessFirstRequest req, bool isWcfDuplex = false)
        {
            // Applies the same pre-upload adjustment used by the second-stage write, then performs
            // the first-stage upload.
            ReduceApplyItemSubNosSplitForYsZy(req);
            var result = UploadFirstRequest(req);
            return result;
        }
        /// <summary>
        /// PDA写单2请求
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<SsPrInsertPosSaleRe> InsertRetailSelfBuy2(PosTSalessRequest req, bool isWcfDuplex = false)
        {
            // For non-duplex calls, a caller-supplied oper_date is replaced with the server's
            // local time. A null oper_date is left null.
            if (!isWcfDuplex) {
                if (req != null)
                {
                    if (req.salesmaster?.oper_date != null)
                    {
                        req.salesmaster.oper_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
            }
         
            // ZhongTai channels take a separate path and skip the local points deduction below.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                return InsertRetailSelfBuy2ZT(req, isWcfDuplex);
            }
            //扣减余额放这里，以便兼容自助和PDA
            if (!string.IsNullOrEmpty(req?.salesmaster?.vip_no)
                && (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24"))
            {
                // Totals the points and line amounts over lines with deduct_jf above zero. A null
                // deduct_jf fails the comparison, and a null price or quantity adds 0. For
                // example, lines (10 points, 2 × 3.50) and (0 points) give 10 and 7.00.
                decimal sumdeduct_jf = 0;
                decimal sumsale_amt = 0;
                //判断单身是否选择了抵扣积分
                req.salesdetail?.ForEach(x =>
                {
                    if (x.deduct_jf > 0)
                    {
                        sumdeduct_jf += x.deduct_jf ?? 0;
                        sumsale_amt += (x.sale_price*x.sale_qty)??0;
                    }
                });
                if (sumdeduct_jf > 0)
                {
                    // Records the points deduction against the member card with a zero cash amount
                    // before the order is written. A failure returns "-9" with the DI message and
                    // the order is not uploaded.
                    var pointConvertDIResult = _pdaDI.InsertVipCost<string>(new VipPayInfoRequest()
                    {
                        CardNo= req?.salesmaster?.vip_no,
                        BranchNo = req?.salesmaster?.branch_no,
                        CashierNo = req?.salesmaster?.cashier_no,
                        PayAmt = 0,
                        OrderNo = req?.salesmaster?.sheet_no,
                        sale_amt= sumsale_amt,
                        deduct_jf= sumdeduct_jf,
                    });
                    if (!pointConvertDIResult.Item1)
                    {
                        return CommonDealReturnModel.Fail<SsPrInsertPosSaleRe>(new ReturnModel<SsPrInsertPosSaleRe>(), "-9", pointConvertDIResult.Item2);
                    }
                }
            }
         
            // The second-stage write runs for non-member orders, for product codes other than 5
            // and 24, and after a successful deduction.
            ReduceApplyItemSubNosSplitForYsZy(req);
            var result = UploadSecondRequest(req);
            return result;
        }
        /// <summary>
        ///  中台的即时核销接口（用到总部PRO，供系统升级）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private ReturnModel<SsPrInsertPosSaleRe> InsertRetailSelfBuy2ZT(PosTSalessRequest req, bool isWcfDuplex = false)
        {
            int yuanToFen = 100;
            var zhongtaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
            //优惠券核销
            if (req.salespaydetail.Any(u => u.pay_way == "U"))
            {
                // Same cents calculation as the member-payment path, but the order key sent to
                // ZhongTai is the local sheet_no.
                int useAmt = Convert.ToInt32(req.salesmaster.sale_amt * yuanToFen);
                List<ZTCoupon> couponIds = new List<ZTCoupon>();
                foreach (var detail in req.salespaydetail.Where(u => u.pay_way == "U").ToList())
                {
                    useAmt = useAmt - Convert.ToInt32(detail.pay_amt * yuanToFen);
                    if (useAmt < 0)
                    {
                        useAmt = 0;
                    }
                    couponIds.Add(new ZTCoupon() { couponId = Convert.ToInt32(detail.trade_no) });
                }
                var confirmCouponResult = zhongtaiBI.ZhongTaiConfirmConsumeCoupon(req.salesmaster.sheet_no, req.salesmaster.userId, couponIds, req.salesmaster.branch_no, req.salesmaster.cashier_no, useAmt);
                if (confirmCouponResult.Item1)
                {
                    var confirmCouponResponse = confirmCouponResult.Item2;
                    var confirmCouponId = confirmCouponResponse.coupon?.FirstOrDefault()?.couponId;
                    SysLogHelper.Info(_sysLogChannel, "PDA:第二次写单请求:", $" 核销优惠券成功，核销券号{confirmCouponId}");
                }
            }
            ReduceApplyItemSubNosSplitForYsZy(req);
            //写入总部单据
            var uploadOrderResult = string.IsNullOrEmpty(req.salesmaster.vip_no) ? Tuple.Create(true, "", (UploadOrderRespose)null) : zhongtaiBI.ZhongTaiOrderUpload(req, req.salesmaster.sheet_no, req.salesmaster.userId, req.salesmaster.cashier_no);
            SysLogHelper.Info(_sysLogChannel, "PDA:上传订单返回结果 线下写单:", " zhongTaiOrderNo 2:" + req.salesmaster.sheet_no + " uploadOrderResult " + JsonHelper.ToJsonStr(uploadOrderResult) + " ");
            
            req.salesmaster.newJf = Convert.ToInt32(uploadOrderResult.Item3?.integral);
            //写入门店写单
            var uploadResult = UploadSecondRequest(req);
            uploadResult.Data.vip_no = req.salesmaster.vip_no;
            if (uploadOrderResult.Item3 != null)
            {
                uploadResult.Data.new_jf = uploadOrderResult.Item3.integral.ToString();
                uploadResult.Data.total_jf = uploadOrderResult.Item3.totalIntegral.ToString();
                uploadResult.Data.deservedIntegral = uploadOrderResult.Item3.deservedIntegral.ToString();
                uploadResult.Data.overIntegralLimit = uploadOrderResult.Item3.overIntegralLimit.ToString();
            }
            else
            {
                uploadResult.Data.new_jf = "0";
                uploadResult.Data.total_jf = "0";
                uploadResult.Data.deservedIntegral = "0";
                uploadResult.Data.overIntegralLimit = "0";
            }
            // The local write's result is returned as is, so its success or failure reaches the
            // caller. The coupon outcome is only logged.
            return uploadResult;
        }
        /// <summary>
        /// 取会员卡余额信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<GetCardbalanchResq> GetCardBalanch(GetCardbalanchReq req, bool isWcfDuplex = false)
        {
            // RunDISameMethod receives this method's own name through reflection, so renaming the
            // method changes the name it is given.
            return RunDISameMethod<GetCardbalanchReq, GetCardbalanchResq>(req, MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 中台预核销接口
        /// </summary>
        public ReturnModel<ConsumeCouponResponse> ZhongTaiPreConsumeCoupon(PreConsumeCouponReqeust req, bool isWcfDuplex = false)
        {
            var returnModel = new ReturnModel<ConsumeCouponResponse>();
          
            // The ZhongTai result is a tuple: Item1 success flag, Item2 response, Item3 error
            // message returned under "-11".
            var result = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).PreConsumeCoupon(req.userId, req.goodsItems, req.branchNo, req.cashierNo);
            if (result.Item1)
            {
                
                return CommonDealReturnModel.Success(returnModel, result.Item2);

            }
            return CommonDealReturnModel.Fail<ConsumeCouponResponse>(returnModel, "-11", result.Item3);
        }

        public ReturnModel<ConsumeCouponResponse> ZhongTaiCancelPreConsumeCoupon(CancelPreConsumeCouponReqeust req, bool isWcfDuplex = false)
        {
            var returnModel = new ReturnModel<ConsumeCouponResponse>();
            // A null or empty coupon list is rejected with "-11" before any ZhongTai call.
            if (req.coupons == null || req.coupons.Count == 0)
            {
                return CommonDealReturnModel.Fail<ConsumeCouponResponse>(returnModel, "-11", "用户无优惠券！");
            }
            // Cancels a pre-consumption for the given third-party order id, returning the response
            // or Item3's message under "-11".
            var result = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiCancelPreConsumeCoupon(req.thirdOrderId, req.userId, req.coupons, req.branchNo, req.cashierNo);
            if (result.Item1)
            {
                return CommonDealReturnModel.Success(returnModel, result.Item2);
            }
            return CommonDealReturnModel.Fail<ConsumeCouponResponse>(returnModel, "-11", result.Item3);
        }
    }
}
