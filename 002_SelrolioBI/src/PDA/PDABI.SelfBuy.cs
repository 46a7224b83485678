/*
 * Serves the self-service checkout and PDA endpoints of PDABI, returning prices, suppliers,
 * members, settings, shopping-bag items and online-user data, and pushing mini-program and JD
 * orders into the ERP. Most methods follow one of three shapes. Some check the request signature
 * and then call the PDA data layer (_pdaDI), wrapping the result in a ReturnModel. Some POST the
 * request with a token to a configured service URL and return the raw body. The rest forward to
 * another PDABI method. Failures are logged through SysLogHelper on the shared _sysLogChannel and
 * usually reported with code "-9". GetOrderInfoAndPayInfo fetches an order, locks on its sheet
 * number, stages it through _saleOrderDI and pushes it to the ERP.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selrolio.BI.PDA
{
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// 获取货品的驻地价和会员价
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<WarehouseItemPrice>> GetWarehouseItemPrice(WarehouseItemPriceRequest req, bool isWcfDuplex = false)
        {
            // Created before the try block so that both the signature failure and the catch block
            // can return this same instance filled as a failure.
            var res = new ReturnModel<List<WarehouseItemPrice>>();
            try
            {
                // Recomputes the signature from the request's own fields so it can be compared
                // with the sig the caller sent.
                var sig = EncryptHelper.ValidateSig(req);
                // The comparison runs only when the request carries a non-empty sig. A mismatch
                // returns code "-10" without touching the data layer.
                if (!string.IsNullOrEmpty(req.sig) && sig != req.sig)
                {
                    return CommonDealReturnModel.Fail(res, "-10", "签名错误", (List<WarehouseItemPrice>)null);
                }
                // The data layer does the price lookup. This method only adds the signature check,
                // the wrapping and the error handling.
                var ret = this._pdaDI.GetWarehouseItemPrice(req);
                // The third argument is the item_no of the last row. It is null when the list is
                // null or empty, because each step uses a null-conditional operator.
                CommonDealReturnModel.Success(res, ret, ret?.LastOrDefault()?.item_no, 0, "成功");
                return res;
            }
            catch (Exception ex)
            {
                // The exception is logged with the current channel before being turned into a
                // reply, so the stack trace is kept in the log even though the caller sees only
                // the message.
                SysLogHelper.Error(_sysLogChannel, ex);
                // Any exception, including one from the data layer, becomes code "-9" with the
                // exception message and null data.
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, (List<WarehouseItemPrice>)null);
            }
        }

        /// <summary>
        /// 获取货品的供应商，默认供应商
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<ItemSup>> GetItemSup(ItemSupRequest req, bool isWcfDuplex = false)
        {
            // Follows the same pattern as GetWarehouseItemPrice: a signature check, a data-layer
            // call and a wrapped result.
            var res = new ReturnModel<List<ItemSup>>();
            try
            {
                var sig = EncryptHelper.ValidateSig(req);
                // A mismatch is rejected with "-10" only when a sig was supplied.
                if (!string.IsNullOrEmpty(req.sig) && sig != req.sig)
                {
                    return CommonDealReturnModel.Fail(res, "-10", "签名错误", (List<ItemSup>)null);
                }
                var ret = this._pdaDI.GetItemSup(req);
                // Passes the item_no of the last supplier row, or null when there are no rows,
                // alongside the list.
                CommonDealReturnModel.Success(res, ret, ret?.LastOrDefault()?.item_no, 0, "成功");
                return res;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // Exceptions are logged and returned as "-9" with null data.
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, (List<ItemSup>)null);
            }
        }

        /// <summary>
        /// 获取货品的供应商，默认会员和默认供应商
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> GetItemSupCount(ItemSupCountRequest req, bool isWcfDuplex = false)
        {
            // MethodBase.GetCurrentMethod().Name yields "GetItemSupCount", and that name is passed
            // to RunDISameMethodWithSig together with req.sig. Renaming this method therefore
            // changes the name handed on.
            return RunDISameMethodWithSig<ItemSupCountRequest, string>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// Self-service alias that forwards both arguments unchanged to GetVipDetail and returns
        /// its string result as is.
        /// </summary>
        public string GetVipDetailSelfBuy(SsPrGetVipDetailRequest req, bool isWcfDuplex = false)
        {
            return GetVipDetail(req, isWcfDuplex);
        }

        public ReturnModel<SsPrGetItemDetail> GetItemDetailSelfBuy(SsPrGetItemDetailRequest req, bool isWcfDuplex = false)
        {
            // Forces PriceType to 0 on the caller's request object before the lookup, so whatever
            // price type the caller set is overwritten.
            req.PriceType = 0;
            // GetItemInfos receives the modified request.
            return GetItemInfos(req, isWcfDuplex);
        }
        /// <summary>
        /// The isWcfDuplex argument is not forwarded: InsertRetailSelfBuy2 is always called with
        /// false.
        /// </summary>
        public ReturnModel<SsPrInsertPosSaleRe> InsertRetailSelfBuy(PosTSalessRequest req, bool isWcfDuplex = false)
        {
            return InsertRetailSelfBuy2(req, false);
        }
        
        /// <summary>
        /// Forwards to RegeditCash with both arguments unchanged.
        /// </summary>
        public ReturnModel<string> RegeditCashSelfBuy(SsPrRegeditCashRequest req, bool isWcfDuplex = false)
        {
            return RegeditCash(req, isWcfDuplex);
        }
        /// <summary>
        /// Forwards to GetMachineCode with both arguments unchanged.
        /// </summary>
        public ReturnModel<DeviceImei> GetMachineCodeSelfBuy(DeviceInfoRequest req, bool isWcfDuplex = false)
        {
            return GetMachineCode(req, isWcfDuplex);
        }
        /// <summary>
        /// Forwards to GetBitBranchInfoList with both arguments unchanged.
        /// </summary>
        public ReturnModel<List<BitBranchInfo>> GetBitBranchInfoListSelfBuy(BitBranchInfoRequest req, bool isWcfDuplex = false)
        {
            return GetBitBranchInfoList(req, isWcfDuplex);
        }
        
        /// <summary>
        /// Returns a JSON string rather than a ReturnModel, so a success reply and a failure reply
        /// are both plain text to the caller.
        /// </summary>
        public string GetPayAccountSelfBuy(PayAccountRequest req, bool isWcfDuplex = false)
        {
            // Used only to build the failure reply below.
            var res = new ReturnModel<string>();
            var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/GetPayAccountSelfBuy";
            // The tuple's Item1 is the success flag. Item2 holds either the response body or the
            // error text.
            var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (ret.Item1 == true)
            {
                // On success the remote service's body is returned unchanged, with no parsing or
                // validation.
                return ret.Item2;
            }
            else
            {
                // On failure the error text is wrapped as a "-9" ReturnModel and serialized, so
                // the caller always gets JSON in the same shape as the service's reply.
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(res, "-9", ret.Item2, null));
            }
        }

        public ReturnModel<BagsiteminfoResponse> GetBagsiteminfo(KMCommunityTBagsiteminfoRequest req, bool isWcfDuplex = false)
        {
            var res = new ReturnModel<BagsiteminfoResponse>();
            // Pre-built with an empty list so that the HTTP-failure branches still return a
            // non-null list to the caller.
            var resData = new BagsiteminfoResponse()
            {
                BagsiteminfoList = new List<bagsiteminfo>()
            };
            try
            {
                var url = $"{AppConfigHelper._selfServiceUrl}/api/miniprogram/ZzgDataApi/QueryBagsiteminfo";
                // Only the first page of 20 rows is requested, scoped to the current channel's
                // customer and branch. AllCount, copied from the reply, is what tells the caller
                // how many exist in total.
                var queryBagsiteminfoRequest = new QueryBagsiteminfoRequest()
                {
                    PageNum = 1,
                    PageSize = 20,
                    CustId = _sysLogChannel.custId,
                    BranchNo = _sysLogChannel.branchNo,
                };
                var json = JsonHelper.ToJsonStr(queryBagsiteminfoRequest);
                // A placeholder only; both branches below overwrite it before it is read.
                var ret = new Tuple<bool, string>(false, "ini");
                // For this one customer id the whole HTTP result tuple is fetched through
                // CacheHelper under the key "Bagsiteminfo" with a six-hour expiry. Every other
                // customer posts to the service on each call.
                if (_sysLogChannel.custId == 1137735)
                {
                    ret = CacheHelper.Get<Tuple<bool, string>>(_sysLogChannel, "Bagsiteminfo", () =>
                    {
                        return HttpHelper.PostHttpWithToken(_sysLogChannel, url, json);
                    }, DateTime.Now.AddHours(6));
                }
                else
                {
                    ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, json);
                }
                if (ret.Item1 == true)
                {
                    // The body is parsed as a KmmResult envelope whose data holds the list and the
                    // total count.
                    var res2 = JsonHelper.ToJsonT<KmmResult<BagsiteminfoResponse>>(ret.Item2);
                    if (res2 != null && res2.data != null)
                    {
                        // When data is present but code is not "0000", the method still returns
                        // success, with an empty list and AllCount left unset.
                        if (res2.code == "0000")
                        {
                            foreach (var item in res2.data.BagsiteminfoList)
                            {
                                // Each row is copied field by field. BranchNo and CustId come from
                                // the current channel, not from the service row.
                                resData.BagsiteminfoList.Add(new bagsiteminfo()
                                {
                                    BranchNo = _sysLogChannel.branchNo,
                                    CustId = _sysLogChannel.custId,
                                    ItemName = item.ItemName,
                                    Price = item.Price,
                                    ItemSubNo = item.ItemSubNo,
                                    ItemNo = item.ItemNo,
                                    ItemSize = item.ItemSize,
                                    UnitNo = item.UnitNo,
                                });
                            }
                            resData.AllCount = res2.data.AllCount;
                        }
                        // Reached for both the "0000" case and the non-"0000" case above.
                        return CommonDealReturnModel.Success(res, resData, null, 0, "成功");
                    }
                    else
                    {
                        // An unparsable body or a missing data object is reported as "-9", with
                        // the raw body as the message and the empty list as data.
                        return CommonDealReturnModel.Fail(res, "-9", ret.Item2, resData);
                    }
                }
                else
                {
                    // A failed POST returns "-9" with the error text and the empty list.
                    return CommonDealReturnModel.Fail(res, "-9", ret.Item2, resData);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // Unlike the branches above, an exception returns null data instead of the empty
                // list.
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取系统配置信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<ZzgSysConfigInfo> GetSysConfigById(KMCommunityTSysConfigRequest req, bool isWcfDuplex = false)
        {
            var res = new ReturnModel<ZzgSysConfigInfo>();
            try
            {
                // Remains null unless a known id is matched below, and a null value leads to the
                // "-11" reply.
                ZzgSysConfigInfo resData = null;
                // Every id is served from the pay-account-code endpoint's reply or from local
                // lookups; no generic configuration table is read here.
                var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/GetPayAccountCode";
                // The body is assembled by hand, sending both BranchNo and CustId as JSON strings.
                var json = "{\"BranchNo\":\"" + req.branchid + "\",\"CustId\":\"" + req.custid.ToString() + "\"}";
                var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, json);
                // Any id, including the ones that do not use the reply, needs this POST to succeed
                // and the reply to contain data.
                if (ret.Item1 == true)
                {
                    var res2 = JsonHelper.ToJsonT<KmmResult<PayAccountCode>>(ret.Item2);
                    if (res2 != null && res2.data != null)
                    {
                        // req.id selects which value to return. The returned Id echoes the
                        // requested id and Name is always empty.
                        switch (req.id)
                        {
                            // SectorCode, ClientPass and PosCode all return the same CashierNo
                            // field from the reply.
                            case "SectorCode":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "SectorCode",
                                        Name = "",
                                        Value = res2?.data?.CashierNo
                                    };
                                    break;
                                }
                            case "ClientPass":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "ClientPass",
                                        Name = "",
                                        Value = res2?.data?.CashierNo
                                    };
                                    break;
                                }
                            case "PosCode":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "PosCode",
                                        Name = "",
                                        Value = res2?.data?.CashierNo
                                    };
                                    break;
                                }
                            // Returns the text "true" only when ShopPingBagSwitch is exactly "1".
                            // For example, "1" gives "true", while "0", "", null or " 1" give
                            // "false".
                            case "ZzgIsOpen":
                                {
                                    var v = "false";
                                    if (!string.IsNullOrWhiteSpace(res2?.data?.ShopPingBagSwitch) && res2?.data?.ShopPingBagSwitch == "1")
                                    {
                                        v = "true";
                                    }
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "ZzgIsOpen",
                                        Name = "",
                                        Value = v
                                    };
                                    break;
                                }
                            // The reply's LinkingFLag is converted to text. Its exact format
                            // depends on that field's type.
                            case "LinkingFlag":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "LinkingFlag",
                                        Name = "",
                                        Value = res2?.data?.LinkingFLag.ToString()
                                    };
                                    break;
                                }
                            // Ignores the HTTP reply and returns "1" or "0" depending on whether
                            // the current channel is a ZhongTai one.
                            case "IsZhongTaiYS":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "IsZhongTaiYS",
                                        Name = "",
                                        Value = ZhongTai.ZhongTaiBI.IsZhongTai(_sysLogChannel) ? "1" : "0"
                                    };
                                    break;
                                }
                            // Ignores the HTTP reply and takes its value from the sale-order data
                            // layer.
                            case "SXPrintSale":
                                {
                                    resData = new ZzgSysConfigInfo()
                                    {
                                        Id = "SXPrintSale",
                                        Name = "",
                                        Value = _saleOrderDI.GetFreshNoPrintQtyAndPrice()
                                    };
                                    break;
                                }
                            // An unknown id leaves resData null, which produces the "-11" reply.
                            default:
                                break;
                        }
                    }
                    // Null here covers both an unknown id and a reply with no data.
                    if (resData != null)
                    {
                        return CommonDealReturnModel.Success(res, resData, null, 0, "成功");
                    }
                    else
                    {
                        return CommonDealReturnModel.Fail(res, "-11", "返回记录为空", null);
                    }
                }
                else
                {
                    // The POST failed, so the error text is returned with "-9".
                    return CommonDealReturnModel.Fail(res, "-9", ret.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, null);
            }
        }

        public ReturnModel<SsPrNewVip> GetNewVip(SsPrNewVipRequest req, bool isWcfDuplex = false)
        {
            var res = new ReturnModel<SsPrNewVip>();
            var resRet = new SsPrNewVip();
            try
            {
                // The data layer fills this eight-slot array through the ref parameter. Each index
                // maps to one field below, so the order of these assignments must match the order
                // used by the data layer.
                var data = new object[8];
                this._pdaDI.GetNewVip(req, ref data);
                resRet.ls_exei = data[0]?.ToString();
                resRet.ret = data[1]?.ToString();
                resRet.msg = data[2]?.ToString();
                resRet.card_no = data[3]?.ToString();
                resRet.card_name = data[4]?.ToString();
                // A blank or missing points value becomes 0. A non-numeric value makes
                // decimal.Parse throw, and the catch block returns "-9" with null data.
                resRet.card_jf = decimal.Parse(string.IsNullOrWhiteSpace(data[5]?.ToString()) ? "0" : data[5].ToString() );
                resRet.type_no = data[6]?.ToString();
                resRet.type_nam = data[7]?.ToString();
                //如果自动审核失败
                if (data[1]?.ToString() == "0")
                {
                    // When the returned ret is "0", the reply is "-16" with the returned msg. The
                    // filled resRet is still attached, so the caller sees the card fields.
                    return CommonDealReturnModel.Fail(res, "-16", data[2]?.ToString(), resRet);
                }
                return CommonDealReturnModel.Success(res, resRet, null, 0, "成功");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取门店会员类型
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<List<SsPrGetVipType>> GetVipTypeList(SsPrGetVipTypeListRequest req, bool isWcfDuplex = false)
        {
            // Uses the current method name to reach the data-layer method of the same name. Unlike
            // GetItemSupCount, no signature is passed.
            return RunDISameMethod<SsPrGetVipTypeListRequest, List<SsPrGetVipType>>(req, MethodBase.GetCurrentMethod().Name);
        }


        public string GetAppVersionStatus(AppVersionStatusRequest req, bool isWcfDuplex = false)
        {
            // Forwards the request to the PDA service and relays its body. Only transport failures
            // are rewritten as a "-9" JSON reply.
            var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/GetAppVersionStatus";
            var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (ret.Item1 == true)
            {
                return ret.Item2;
            }
            else
            {
                var resMsg = new ReturnModel<string>();
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(resMsg, "-9", ret.Item2, null));
            }
        }
        /// <summary>
        /// 记录POS端的退出
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string UserOffline(UserLoginStatusRequest req, bool isWcfDuplex = false)
        {
            // Passes the logout record to the PDA service. The service's reply body, whatever its
            // content, is returned as is.
            var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/UserOffline";
            var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (ret.Item1 == true)
            {
                return ret.Item2;
            }
            else
            {
                var resMsg = new ReturnModel<string>();
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(resMsg, "-9", ret.Item2, null));
            }
        }
        /// <summary>
        /// 获取服务端的在线用户列表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string GetOnlineUserList(UserOnlineStatusRequest1 req, bool isWcfDuplex = false)
        {
            // The online-user list comes from the PDA service. This method neither parses nor
            // filters it.
            var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/GetOnlineUserList";
            var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (ret.Item1 == true)
            {
                return ret.Item2;
            }
            else
            {
                var resMsg = new ReturnModel<string>();
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(resMsg, "-9", ret.Item2, null));
            }
        }
        /// <summary>
        /// 强制下线
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public string ForceUserOffline(ApiAccessTokenRequest req, bool isWcfDuplex = false)
        {
            // The forced logout is carried out by the PDA service. A failed POST is reported as a
            // serialized "-9" ReturnModel.
            var url = $"{AppConfigHelper._pdaUrl}/api/PDA/PDAApi/ForceUserOffline";
            var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
            if (ret.Item1 == true)
            {
                return ret.Item2;
            }
            else
            {
                var resMsg = new ReturnModel<string>();
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(resMsg, "-9", ret.Item2, null));
            }
        }

        /// <summary>
        /// 获取小程序的订单信息和多种支付方式的信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> GetOrderInfoAndPayInfo(MiniProgramRequest req, bool isWcfDuplex = false)
        {
            // Set to true only in the JD branch, after the order is handled. It decides whether
            // the command status update at the end is sent.
            var isOk = false;
            // Data starts as an empty string, and the normal path returns it without a Success
            // call.
            var res = new ReturnModel<string>()
            {
                Data = ""
            };
            try
            {
                var sig = EncryptHelper.ValidateSig(req);
                // This method reports a signature mismatch as "-29", not "-10".
                if (!string.IsNullOrEmpty(req.sig) && sig != req.sig)
                {
                    return CommonDealReturnModel.Fail(res, "-29", "签名错误", null);
                }
                // An order id containing "J" is treated as a JD order and fetched from the PDA
                // service. Any other id is fetched from the self-service mini-program endpoint.
                if (req.OrderId.Contains("J"))
                {
                    var url = $"{AppConfigHelper._pdaUrl}/api/MerchantAssistantApi/JDOrder/GetOrderInfoAndPayInfo";
                    var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                    if (ret.Item1 == false)
                    {
                        return CommonDealReturnModel.Fail(res, "-9", ret.Item2, null);
                    }
                    // The reply body is parsed as a request envelope whose parm holds the sale
                    // master, detail and payment rows.
                    var reqterm = JsonHelper.ToJsonT<RequestModel<PosTSalessRequest>>(ret.Item2);
                    var posTSalessRequest = reqterm?.parm;
                    bool isHandleSaleOrder = false;
                    SsPrInsertPosSaleRe salesOrder = null;
                    // The lock is keyed by the sheet number, so two calls for the same order
                    // cannot insert and push it at the same time. Orders without a sheet number
                    // use the empty-string key.
                    lock (LockHelper.GetLock(posTSalessRequest?.salesmaster?.sheet_no ?? string.Empty))
                    {
                        try
                        {
                            // An order with no master, detail or payment rows is marked as handled
                            // without being pushed, so the JD update below still runs with null
                            // values.
                            if (posTSalessRequest == null || (posTSalessRequest.salesdetail == null && posTSalessRequest.salesmaster == null && posTSalessRequest.salespaydetail == null)) { isHandleSaleOrder = true; }
                            // When this sheet was already uploaded successfully, it is not pushed
                            // again but is still treated as handled.
                            var isHaveSaleOrder = _saleOrderDI.IsUpoadSuccessOrderMaster(posTSalessRequest?.salesmaster?.sheet_no);
                            if (isHaveSaleOrder)
                            {
                                isHandleSaleOrder = true;
                            }
                            else if (!isHandleSaleOrder)
                            {
                                // The order of steps is fixed: adjust the item rows, decide the
                                // ZhongTai flag, stage the sale in the temporary tables, then push
                                // that sheet to the ERP.
                                ReduceApplyItemSubNosSplitForYsZy(posTSalessRequest);
                                var isZhongTai = ZhongTai.ZhongTaiBI.IsZhongTai(_sysLogChannel);
                                _saleOrderDI.InsertTempTableSecondRequest(posTSalessRequest, isZhongTai);
                                salesOrder = _saleOrderDI.PushOrderToErp(posTSalessRequest.salesmaster.sheet_no);
                                // A ret of "0" leaves the order unhandled, which skips both the JD
                                // update and the command status update. Any other value counts as
                                // handled.
                                if (salesOrder.ret == "0")
                                {
                                    isHandleSaleOrder = false;
                                }
                                else
                                {
                                    isHandleSaleOrder = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors inside the lock are logged and swallowed. isHandleSaleOrder
                            // keeps whatever value it had reached, and the method still returns
                            // res.
                            SysLogHelper.Error(_sysLogChannel, ex);
                        }
                    }
                    if (isHandleSaleOrder == true)
                    {
                        // The flow number and points come from the ERP push. They are null when
                        // the order was not pushed in this call, for example when it already
                        // existed.
                        var data = JsonHelper.ToJsonStr(new
                        {
                            FlowNo = salesOrder?.flow_no,
                            TotalIntegral = salesOrder?.total_jf,
                            NewIntegral = salesOrder?.new_jf,
                            OrderId = req.OrderId
                        });
                        // Reports the result back to the self-service JD order endpoint. Its reply
                        // is not checked, and isOk is set either way.
                        url = $"{AppConfigHelper._selfServiceUrl}/api/MerchantAssistantApi/JDOrder/UpdateJDSaleOrder";
                        var jDOrderRet = HttpHelper.PostHttpWithToken(_sysLogChannel, url, data);
                        isOk = true;
                    }
                }
                else
                {
                    var url = $"{AppConfigHelper._selfServiceUrl}/api/miniprogram/APP/GetOrderInfoAndPayInfo";
                    var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(req));
                    if (ret.Item1 == false)
                    {
                        return CommonDealReturnModel.Fail(res, "-9", ret.Item2, null);
                    }
                    var reqterm = JsonHelper.ToJsonT<RequestModel<PosTSalessRequest>>(ret.Item2);
                    // In this branch the parsed sale follows the same check, lock and
                    // stage-and-push steps, but the push result is ignored.
                    var posTSalessRequest = reqterm?.parm;                     
                    lock (LockHelper.GetLock(posTSalessRequest?.salesmaster?.sheet_no ?? string.Empty))
                    {
                        try
                        {
                            if (posTSalessRequest.salesdetail != null || posTSalessRequest.salesmaster != null || posTSalessRequest.salespaydetail != null)
                            {
                                // A sheet that was already uploaded is skipped, so repeated calls
                                // for the same order do not push it twice.
                                var isHaveSaleOrder = _saleOrderDI.IsUpoadSuccessOrderMaster(posTSalessRequest?.salesmaster?.sheet_no);
                                if (!isHaveSaleOrder)
                                {
                                    ReduceApplyItemSubNosSplitForYsZy(posTSalessRequest);
                                    var isZhongTai = ZhongTai.ZhongTaiBI.IsZhongTai(_sysLogChannel);
                                    _saleOrderDI.InsertTempTableSecondRequest(posTSalessRequest, isZhongTai);
                                    // isOk stays false on this path, so mini-program orders never
                                    // trigger the command status update.
                                    _saleOrderDI.PushOrderToErp(posTSalessRequest.salesmaster.sheet_no);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SysLogHelper.Error(_sysLogChannel, ex);
                        }
                    }
                }
                
                if (isOk)
                {
                    // Marks the TCP command identified by req.CmdId with status 2 on the base
                    // service. The reply is not inspected.
                    var url = $"{AppConfigHelper._baseUrl}/api/base/TcpCommand/UpdateStatus";
                    var json = "{\"Id\":\"" + req.CmdId.ToString() + "\",\"Status\":2}";
                    var ret = HttpHelper.PostHttpWithToken(_sysLogChannel, url, json);
                }
                // Returned as built at the start: Data is "" and CommonDealReturnModel.Success is
                // never called.
                return res;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取跨扫服务IP和端口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<PdaRestfulConfigResp> GetPDAServiceIPAndPort(PDAServiceRequest req, bool isWcfDuplex = false)
        {
            var res = new ReturnModel<PdaRestfulConfigResp>();
            try
            {
                // IP, port and running flag are read from the customer's shared settings instance,
                // not from the request.
                var set = CustConfigHelper.GetCustSetComInstrance();
                var resData = new PdaRestfulConfigResp()
                {
                    Ip = set.RestIP,
                    Port = set.RestPort,
                    IsRuning = set.RestIsRuning
                };
                // ProductCodeForPDA from the ERP item settings of the current product code. It is
                // null when no settings match.
                resData.ProductCodeForMerchantAssistant = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.ProductCodeForPDA;
                return CommonDealReturnModel.Success(res, resData, null, 0, "成功");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(res, "-9", ex.Message, null);
            }
        }

        public ReturnModel<PdaRestfulConfigResp> GetPDAServiceIPAndPort2(PDAServiceRequest req, bool isWcfDuplex = false)
        {
            // Alias that forwards both arguments unchanged and returns the same result as
            // GetPDAServiceIPAndPort.
            return GetPDAServiceIPAndPort(req, isWcfDuplex);
        }
    }
}
