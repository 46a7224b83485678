/*
 * Serves self-service checkout terminals: it loads pick-sale orders, item prices, member details
 * and cashier data, registers cash terminals, and keeps older signed endpoints working. Most
 * methods wrap a data-access call in try/catch, log exceptions on _sysLogChannel, and wrap the
 * result in a ReturnModel through CommonDealReturnModel, using "-9" for exceptions. Data-access
 * calls return their status through a ref object array: slot 0 holds a ret code and slot 1 a
 * message, and a ret of "0" counts as a failure. Some members branch on whether the channel is
 * ZhongTai or on the product-code series. A few forward the request over HTTP to a configured
 * service URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Model.ZhongTai;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.DI.PDA;
using Selrolio.Model.Api;
using Selrolio.BI.ZhongTai;
using System.Reflection;
using Quartz;
using Quartz.Impl;
using Exp = System.Linq.Expressions.Expression;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace Selrolio.BI.PDA
{
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// Builds the pick-sale view for flow_no from three separate data-access queries: master,
        /// detail lines and payments. Each query's ret and msg are copied into the response so the
        /// caller can see which part failed.
        /// </summary>
        public ReturnModel<SsPrPickSale> GetSsPrPickSale(SsPrPickSaleRequest req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<SsPrPickSale>();
            // The sub-objects start out empty, so a query that finds no rows leaves an empty
            // master, detail list or payment record rather than null.
            var res = new SsPrPickSale()
            {
                paydetail = new SsPrPickPayDetail(),
                saledetail = new List<SsPrPickSaleDetail>(),
                salemaster = new SsPrPickSaleMaster()
            };

            try
            {

                // If the master is not yet stored locally, the order and payment info are pulled
                // first, so that the three queries below can find it. An existing order is read as
                // it stands.
                if (!_saleOrderDI.IsExistsSsPrPickSaleMaster(req.flow_no))
                {
                    var miniProgram = new MiniProgramRequest();
                    miniProgram.BranchNo = req.branch_no;
                    miniProgram.CustId = req.custid;
                    miniProgram.OrderId = req.flow_no;
                    GetOrderInfoAndPayInfo(miniProgram, isWcfDuplex);
                }


                // The data-access layer fills outStrs through ref. A new array is made before each
                // query so that a slot the next call leaves unset cannot carry over the previous
                // query's status.
                object[] outStrs = new object[2];
                var salemaster = _pdaDI.GetSsPrPickSaleMaster(req.flow_no, ref outStrs);

                res.salemaster_ret = outStrs[0]?.ToString();
                res.salemaster_msg = outStrs[1]?.ToString();
                if (salemaster != null && salemaster.Count() > 0)
                {
                    // Only the first master row is kept; any others are ignored.
                    res.salemaster = salemaster.FirstOrDefault();
                }

                outStrs = new object[2];
                var saledetail = _pdaDI.GetSsPrPickSaleDetail(req.flow_no, ref outStrs);
                res.saledetail_ret = outStrs[0]?.ToString();
                res.saledetail_msg = outStrs[1]?.ToString();
                if (saledetail != null && saledetail.Count() > 0)
                {
                    res.saledetail = saledetail;
                }

                outStrs = new object[2];
                var paydetail = _pdaDI.GetSsPrPickSalePays(req.flow_no, ref outStrs);
                res.paydetail_ret = outStrs[0]?.ToString();
                res.paydetail_msg = outStrs[1]?.ToString();
                if (paydetail != null && paydetail.Count() > 0)
                {
                    res.paydetail = paydetail.FirstOrDefault();
                }

                // A "0" from any of the three queries fails the whole call with "-16". The message
                // passed is always salemaster_msg. The partly filled res is still returned, so the
                // caller can inspect each *_ret and *_msg pair.
                if (res.salemaster_ret == "0" || res.saledetail_ret == "0" || res.paydetail_ret == "0")
                {
                    return CommonDealReturnModel.Fail(ret, "-16", res.salemaster_msg, res);
                }
                return CommonDealReturnModel.Success(ret, res);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // On an exception, data is null, so the caller gets only the exception message.
                return CommonDealReturnModel.Fail<SsPrPickSale>(ret, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 第二版自助机业务员扫码获取商品信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<SsPrGetItemDetail> GetItemDetail(SsPrGetItemDetailRequest req, bool isWcfDuplex = false)
        {
            // Setting PriceType to 1 makes GetItemInfos send YS-series products to the
            // retail-order price lookup instead of the self-checkout scan lookup.
            req.PriceType = 1;
            return GetItemInfos(req, isWcfDuplex);
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="req">必要参数：vip_no，会员卡号</param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetVipDetail(SsPrGetVipDetailRequest req, bool isWcfDuplex = false)
        {
            // ZhongTai channels are answered by ZhongTaiBI in the SsPrGetVipDetailZT shape and
            // skip the blank vip_no check below. The method returns a JSON string so both branches
            // can share one signature despite different data types.
            if(ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                try
                {
                    var ztRes = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiGetVipDetail(req.vip_no);
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Success<SsPrGetVipDetailZT>(new ReturnModel<SsPrGetVipDetailZT>(), ztRes));
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<SsPrGetVipDetailZT>(new ReturnModel<SsPrGetVipDetailZT>(), "-9", ex.Message, null));
                }
            }
            var retDefault = new ReturnModel<SsPrGetVipDetail>();
            // A blank vip_no returns "-29" without querying the database.
            if (string.IsNullOrWhiteSpace(req.vip_no))
            {
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<SsPrGetVipDetail>(retDefault, "-29", "请求参数为空", null));
            }
            try
            {
                object[] outstr = new object[2];
                var res = _pdaDI.GetVipDetail(req.vip_no, ref outstr)?.FirstOrDefault();

                // For WX-series products with a non-blank card_amt, the balance is DES-decrypted
                // before it is returned. Other series return card_amt unchanged.
                if (res != null && ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) && !string.IsNullOrWhiteSpace(res.card_amt))
                {
                    res.card_amt = EncryptHelper2.DecryptDES(res.card_amt, "KEY_HERE");
                }

                return JsonHelper.ToJsonStr(CommonDealReturnModel.Success(retDefault, res));
            }
            catch (Exception ex)
            {
                // Failures in this local branch return "-29" and are not logged, unlike the
                // ZhongTai branch, which logs and returns "-9".
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<SsPrGetVipDetail>(retDefault, "-29", ex.Message, null));
            }
        }

        /// <summary>
        /// 中台查优惠券优会员
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string ZhongTaiGetVipDetailByOpenId(SsPrGetVipDetailRequest req, bool isWcfDuplex = false)
        {
            // Only ZhongTai channels get a lookup. Every other channel receives a fixed "-9"
            // message instead.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                try
                {
                    // The value in vip_no is passed as the open id here, not as a card number.
                    var ztRes = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiGetVipDetailByOpenId(req.vip_no);
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Success<SsPrGetVipDetailZT>(new ReturnModel<SsPrGetVipDetailZT>(), ztRes));
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<SsPrGetVipDetailZT>(new ReturnModel<SsPrGetVipDetailZT>(), "-9", ex.Message, null));
                }
            }
       
            return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<SsPrGetVipDetailZT>(new ReturnModel<SsPrGetVipDetailZT>(), "-9", "确保erp有开通有数", null));
        }


        public string ZhongTaiGetCardExVo(SsPrGetVipDetailRequest req, bool isWcfDuplex = false)
        {
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                try
                {
                    // The request is not used; the ZhongTaiBI result is serialized directly,
                    // without a ReturnModel wrapper from this method.
                    return JsonHelper.ToJsonStr(ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiGetCardExVo());
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<CardExVoResp>(new ReturnModel<CardExVoResp>(), "-9", ex.Message, null));
                }
            }

            return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail<CardExVoResp>(new ReturnModel<CardExVoResp>(), "-9", "确保erp有开通有数", null));
        }

        /// <summary>
        /// 获取收银员信息
        /// </summary>
        /// <param name="req">必要参数：operatorno 操作员编号 saleform销售形式 shopno店铺编号</param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<SsPrGetCashier>> GetCashier(SsPrGetCashierRequest req, bool isWcfDuplex = false)
        {
            // RunDISameMethod uses the current method's name, taken by reflection, to find the
            // data-access method to call, so renaming this method breaks that link.
            return this.RunDISameMethod<SsPrGetCashierRequest, List<SsPrGetCashier>>(req, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 注册收银机
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> RegeditCash(Selrolio.Model.Erp.PDA.SsPrRegeditCashRequest req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<string>();
            try
            {
                object[] paras = new object[1];
                // The data-access layer writes its result into paras[0]; that value becomes the
                // returned string, or null if it was left unset.
                _pdaDI.RegeditCash(req, ref paras);
                return CommonDealReturnModel.Success(ret, paras[0]?.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(ret, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取收款账户(只有隧道购物，超市购物才有获取)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetPayAccount(PayAccountRequest req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<string>();
            string BaseUrl = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetPayAccount";
            // The request is forwarded to the PDA service with a token. On success the response
            // body is returned verbatim; otherwise Item2 becomes the "-9" error message.
            var res = HttpHelper.PostHttpWithToken(_sysLogChannel, BaseUrl, JsonHelper.ToJsonStr(req));
            if (res.Item1) return res.Item2;
            return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(ret, "-9", res.Item2));
        }

        /// <summary>
        /// 获取收银员组信息
        /// </summary>
        /// <param name="req">必要参数：operatorno 操作员编号 saleform销售形式 shopno店铺编号</param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<SsPrGetCashierList>> GetCashierList(SsPrGetCashierListRequest req, bool isWcfDuplex = false)
        {
            // As with GetCashier, the name is resolved by reflection, so this method and its
            // data-access counterpart must keep matching names.
            return this.RunDISameMethod<SsPrGetCashierListRequest, List<SsPrGetCashierList>>(req, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 获取商品详情
        /// </summary>
        /// <param name="req">必要参数：itemsubno商品编号 PriceType0,零售单1.业务单2.业务累计单3.业务累计单可选返还 BranchNo机构号 OperatorNo操作员编号 vip_no会员卡号 PriceFlag促销使用会员特级价标识（true）</param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<SsPrGetItemDetail> GetItemInfos(SsPrGetItemDetailRequest req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<SsPrGetItemDetail>();
            try
            {
                SsPrGetItemDetail item = null;
                // Only YS-series products with PriceType 1 use the retail-order price lookup;
                // every other combination uses the self-checkout scan lookup. Only the first
                // returned row is used.
                if (ProductCodeType.IsYSAllSerie(_sysLogChannel.productCode) && req.PriceType == 1)
                {
                    item = _saleOrderDI.GetLingShouKaiDanPrice(req)?.FirstOrDefault();
                }
                else
                {
                    item = _saleOrderDI.GetZiZhuShouYingSaoMaoGou(req)?.FirstOrDefault();
                }

                // A business failure comes back as ret "0" inside the row and is mapped to "-11"
                // with the row attached. A null item, meaning nothing was found, is returned as
                // success with null data.
                if (item is object && item.ret == "0")
                {
                    return CommonDealReturnModel.Fail<SsPrGetItemDetail>(ret, "-11", item.msg, item);
                }
                return CommonDealReturnModel.Success(ret, item);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<SsPrGetItemDetail>(ret, "-9", ex.Message, null);
            }

        }

        /// <summary>
        /// GetItemList
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<PromotionModel> GetItemList(List<SsPrGetItemDetailRequest> req, bool isWcfDuplex = false)
        {
            // Each request line becomes a CombinationReq5 holding its count and its trimmed item
            // sub-number, so the whole basket is priced in one call.
            var reqItem = new List<CombinationReq5>();
            foreach (var item in req)
            {
                var combReq = new CombinationReq5();
                combReq.count = item.count;
                combReq.itemsubno = item.ItemSubNo.Trim();
                reqItem.Add(combReq);
            }

            // Member and branch are taken from the first element only, so every line is priced for
            // that member and branch.
            var itemPriceReq = new ItemPriceReq2()
            {
                itemlist = reqItem,
                vipno = req.FirstOrDefault().Vip_No,
                branchno = req.FirstOrDefault().BranchNo
            };

            // The basket is handed to GetNewPromotion, whose PromotionModel result is returned
            // unchanged.
            var res = GetNewPromotion(itemPriceReq, isWcfDuplex);

            return res;
        }

        #region old method
        /// <summary>
        /// 扫码屏UC最后支付扣减商品数量
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<SsPrInsertPosSaleRe> InsertRetail(PosTSalessRequest req, bool isWcfDuplex = false)
        {
            // ReduceApplyItemSubNosSplitForYsZy runs first and works on req, so
            // UploadSecondRequest sends the request as modified by that step.
            ReduceApplyItemSubNosSplitForYsZy(req);
            return UploadSecondRequest(req);
        }

        /// <summary>
        /// 第一版自助机用的(兼容 智慧展厅)
        /// 商品上传前的价格格式
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<int> GetItemDetailPre(SsPrGetItemDetailPreRequest req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<int>();
            try
            {
                // The integer from the data-access layer is returned as the data. On an exception
                // the data is 0 with "-9".
                var itemDetailPre = _saleOrderDI.GetItemDetailPre(req);
                return CommonDealReturnModel.Success(ret, itemDetailPre);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(ret, "-9", ex.Message, 0);
            }
        }

        /// <summary>
        /// 第一版自助机用的(兼容 智慧展厅)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<Selrolio.Model.Erp.Other.PdaPosCodeModel>> SsPrGetCashlist(SsPrGetCashlistRequest req, bool isWcfDuplex = false)
        {
            // The WithSig variant also passes req.sig, so the signature is checked along with the
            // same-name data-access dispatch.
            return this.RunDISameMethodWithSig<SsPrGetCashlistRequest, List<Selrolio.Model.Erp.Other.PdaPosCodeModel>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 第一版自助机用的(兼容 智慧展厅)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<SsPrRefreshRecheckStatus> SsPrRefreshRecheckStatus(SsPrRefreshRecheckStatusRequest req, bool isWcfDuplex = false)
        {
            // Checks the signature, confirms the sheet has a pick-sale master, refreshes its
            // recheck status locally, and then asks the mini-program service to set the order to
            // status 2.
            var ret = new ReturnModel<SsPrRefreshRecheckStatus>();
            // res starts with ret "0", the failure marker, so the exception path below returns a
            // failing status.
            var res = new SsPrRefreshRecheckStatus() { msg = "", ret = "0" };
            try
            {
                // The signature is compared only when the caller sends one; an empty sig skips the
                // check.
                var sig = EncryptHelper.ValidateSig(req);
                if (!string.IsNullOrEmpty(req.sig) && sig != req.sig)
                {
                    return CommonDealReturnModel.Fail(ret, "-10", "签名错误", res);
                }
                object[] outStrs = new object[2];
                // The master is looked up by sheet_no. If no row comes back, the lookup's message
                // is returned as a "-9" failure.
                List<SsPrPickSaleMaster> pssMaster = _pdaDI.GetSsPrPickSaleMaster(req.sheet_no, ref outStrs);

                var msg = outStrs[1]?.ToString();
                if (pssMaster != null && pssMaster.Count > 0)
                {
                    outStrs = new object[2];
                    _pdaDI.SsPrRefreshRecheckStatus(req, ref outStrs);

                    res.ret = outStrs[0]?.ToString();
                    res.msg = outStrs[1]?.ToString();

                    // A "0" from the local refresh returns "-16", and the remote status update is
                    // not attempted.
                    if (outStrs[0]?.ToString() == "0")
                    {
                        return CommonDealReturnModel.Fail(ret, "-16", outStrs[1]?.ToString(), res);
                    }
                    else
                    {
                        CommonDealReturnModel.Success(ret, res);
                    }

                    // The remote order is identified by sheet_no as OrderId together with the
                    // flow_no of the first master row, and is marked with Status 2.
                    var updateReq = new UpdateSaleOrderStatusReq()
                    {
                        OrderId = req.sheet_no,
                        Status = 2,
                        flow_no = pssMaster.FirstOrDefault().flow_no,
                    };
                    var BaseUrl = AppConfigHelper._selfServiceUrl + "/api/miniprogram/APP/UpdateSaleOrderStatus";
                    var posRes = HttpHelper.PostHttpWithToken(_sysLogChannel, BaseUrl, JsonHelper.ToJsonStr(updateReq));
                    // If the HTTP call fails, "-9" is returned with the response text. The local
                    // refresh done above is not undone here.
                    if (!posRes.Item1)
                    {
                        return CommonDealReturnModel.Fail<SsPrRefreshRecheckStatus>(ret, "-9", posRes.Item2);
                    }
                }
                else
                {
                    return CommonDealReturnModel.Fail<SsPrRefreshRecheckStatus>(ret, "-9", msg, new SsPrRefreshRecheckStatus() { msg = msg, ret = "0" });
                }
                return ret;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<SsPrRefreshRecheckStatus>(ret, "-9", ex.Message, res);
            }
        }

        /// <summary>
        /// 新零售会员应用，下单并关联会员查：5.4.3获取会员相关商品信息(已弃用)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<BitItemInfo2>> GetItemListByItemNo(BitItemInfoRequest3 req, bool isWcfDuplex = false)
        {
            var ret = new ReturnModel<List<BitItemInfo2>>();
            try
            {
                // As in SsPrRefreshRecheckStatus, the signature is enforced only when req.sig is
                // non-empty.
                var sig = EncryptHelper.ValidateSig(req);
                if (!string.IsNullOrEmpty(req.sig) && sig != req.sig)
                {
                    return CommonDealReturnModel.Fail<List<BitItemInfo2>>(ret, "-10", "签名错误", null);
                }
                // res may be null. The null-conditional chain below then records a null flow_id
                // instead of throwing.
                var res = _pdaDI.GetItemListByItemNo(req);

                if(ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                {
                    // The last row's flow_id is passed to Success together with the whole list.
                    CommonDealReturnModel.Success(ret, res, res?.LastOrDefault()?.flow_id);
                }
                else
                {
                    CommonDealReturnModel.Success(ret, res, res?.LastOrDefault()?.flow_id);
                }

                return ret;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<BitItemInfo2>>(ret, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 新零售会员应用，下单并关联会员查：5.4.2累计购物消息推送（5.4.7 和 5.4.8共用这接口）
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> GetItemCount(BitItemInfoRequest4 req, bool isWcfDuplex = false)
        {
            // Dispatch is by reflection on this method's name with a signature check, returning
            // the data-access layer's string result.
            return this.RunDISameMethodWithSig<BitItemInfoRequest4, string>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 新零售会员应用，下单并关联会员查：5.4.11扫码屏UC接口：自助机获取商品当前积分价/现金价/赠送积分值等信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> GetWarehouseItemPriceCount(WarehouseItemPriceCountRequest req, bool isWcfDuplex = false)
        {
            // Same name-based dispatch with a signature check as GetItemCount, so the data-access
            // method must be named GetWarehouseItemPriceCount.
            return this.RunDISameMethodWithSig<WarehouseItemPriceCountRequest, string>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        } 
        #endregion
    }
}
