/*
 * Implements the PDA business layer as thin handlers over PDADI and SaleOrderDI, both obtained in
 * the constructor with the instance's log channel. Most list endpoints pass their own method name
 * to RunDISameMethodWithSig. That method checks the request signature when one is sent, then calls
 * the PDADI method of the same name by reflection and wraps the result or any exception in a
 * ReturnModel. Other handlers call PDADI directly and read extra results, such as status codes and
 * paging totals, from object arrays passed by ref. ValidateAccessToken posts the token to a
 * configured PDA endpoint and returns the deserialized reply.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Reflection;

namespace Selrolio.BI.PDA
{
    /// <summary>
    /// PDA业务实现类
    /// </summary>
    public partial class PDABI : BaseBI
    {
        /// <summary>
        /// The data access object that the handlers in this file call. It is created once per PDABI
        /// instance.
        /// </summary>
        private PDADI _pdaDI;
        /// <summary>
        /// Used here to check whether a pick-sale master already exists for an order.
        /// </summary>
        private SaleOrderDI _saleOrderDI;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sysLogChannel">日志通道</param>
        public PDABI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
            // Both DI objects are obtained from ObjectFactoryHelper with the same _sysLogChannel
            // this class uses for logging.
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(_sysLogChannel);
            _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(_sysLogChannel);
        }

        public ReturnModel<string> ValidateAccessToken(string access_token)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            // A blank token fails with code -9 before any HTTP call is made.
            if (string.IsNullOrWhiteSpace(access_token))
            {
                return CommonDealReturnModel.Fail(rm, "-9", "access_token is IsNullOrWhiteSpace");
            }

            // The endpoint address is AppConfigHelper._pdaUrl followed by a fixed API path.
            var url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/AuthorityVerification";
            // The request body is built by concatenating the token into a JSON literal with a
            // single field, accesstoken.
            string strContent = "{\"accesstoken\":\"" + access_token + "\"}";
            var invok = HttpHelper.PostHttpWithToken(_sysLogChannel, url, strContent);
            // Item1 tells whether the POST succeeded. Item2 holds either the response body or the
            // error text.
            if (invok.Item1)
            {
                // On success the endpoint's reply is deserialized and returned as it is, so the
                // reply's own fields decide the outcome.
                rm = JsonHelper.ToJsonT<ReturnModel<string>>(invok.Item2);
            }
            else
            {
                // A transport failure becomes code -9, with the helper's text as the message.
                return CommonDealReturnModel.Fail(rm, "-9", invok.Item2);
            }

            return rm;
        }
        #region 公共方法例子

        /// <summary>
        /// 双工和直连的处理，相同方法的情况，公共方法处理
        /// 方法名必须 与DI中一致
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="R"></typeparam>
        /// <param name="req"></param>
        /// <param name="methodName">[方法名]</param>
        /// <returns></returns>
        public ReturnModel<R> RunDISameMethod<T, R>(T req, string methodName) where T : class, new()
        {
            ReturnModel<R> rm = new ReturnModel<R>();
            try
            {
                //动态的方式处理
                MethodInfo method = _pdaDI.GetType().GetMethod(methodName);
                // GetMethod looks up a public method named exactly methodName on the runtime type
                // of _pdaDI; if none exists, the call fails with -9. If the name is overloaded,
                // GetMethod throws AmbiguousMatchException, which the catch below also turns into
                // -9.
                if (method == null)
                {
                    return CommonDealReturnModel.Fail<R>(rm, "-9", "双工模式下未配置到对应方法");
                }
                else
                {
                    // The DI method must take exactly one parameter that accepts req, and its
                    // return value must be castable to R. A mismatch throws and is reported as -9.
                    var methodResult = method.Invoke(_pdaDI, new object[] { req });

                    return CommonDealReturnModel.Success<R>(rm, (R)methodResult);
                }

            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the DI method arrive wrapped in
                // TargetInvocationException. The ex.Message returned to the caller is therefore
                // the wrapper's generic text, not the DI method's own message.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<R>(rm, "-9", ex.Message);
            }
        }
        /// <summary>
        /// 双工和直连的处理，相同方法的情况，公共方法处理
        /// 方法名必须 与DI中一致
        /// 如果是需要sig验证的方法，需要考虑 req_sig可空的情况，APP出于后台 - 应用权限设置“关闭请求签名校验”的目的，可以不传
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="R"></typeparam>
        /// <param name="req"></param>
        /// <param name="methodName">[方法名]</param>
        /// <returns></returns>
        public ReturnModel<R> RunDISameMethodWithSig<T, R>(T req, string methodName,string req_sig) where T : class, new()
        {
            ReturnModel<R> rm = new ReturnModel<R>();
            try
            {
                //签名验证处理
                string sig = EncryptHelper.ValidateSig<T>(req);
                // The signature is always computed from req but only compared when the caller sent
                // req_sig. A mismatch returns -10 before the DI method runs.
                if (!string.IsNullOrEmpty(req_sig) && (sig != req_sig))
                {
                    return CommonDealReturnModel.Fail<R>(rm, "-10", "签名错误");
                }

                //动态的方式处理
                MethodInfo method = _pdaDI.GetType().GetMethod(methodName);
                // From here the steps match RunDISameMethod: look up by name, invoke with one
                // argument, cast to R, and return -9 on any failure.
                if (method == null)
                {
                    return CommonDealReturnModel.Fail<R>(rm, "-9", "双工模式下未配置到对应方法");
                }
                else
                {
                    var methodResult = method.Invoke(_pdaDI, new object[] { req });

                    return CommonDealReturnModel.Success<R>(rm, (R)methodResult);
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<R>(rm, "-9", ex.Message);
            }
        }

        #endregion

        #region 基础数据
        /// <summary>
        /// 根据收银员编号获取收银员信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<SsPrGetCashier> GetCashierByCashierNo(SsPrGetCashierRequest1 req, bool isWcfDuplex = true)
        {
            ReturnModel<SsPrGetCashier> rm = new ReturnModel<SsPrGetCashier>();
            // Only the duplex path is served. With isWcfDuplex false the call fails with -9
            // without calling PDADI.
            if (isWcfDuplex)
            {
                try
                {
                    // The cashier list is fetched by branch and row_version, and the requested
                    // cashier_no is picked out in memory.
                    SsPrGetCashierRequest request = new SsPrGetCashierRequest()
                    {
                        row_version = req.row_version,
                        branch_no = req.branch_no
                    };
                    List<SsPrGetCashier> dataFromDI = _pdaDI.GetCashier(request);

                    // An unknown cashier_no or a null list still returns success, with null data.
                    return CommonDealReturnModel.Success<SsPrGetCashier>(rm, dataFromDI?.Where(r => r.cashier_no == req.cashier_no)?.FirstOrDefault());
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    return CommonDealReturnModel.Fail<SsPrGetCashier>(rm, "-9", ex.Message);
                }

            }
            else
            {
                return CommonDealReturnModel.Fail<SsPrGetCashier>(rm, "-9", "直连没有调这个服务");
            }

        }

        public ReturnModel<SsPrGetBranchInfo> GetOfflineBranchInfo(SsPrGetBranchInfoRequest req, bool isWcfDuplex = true)
        {
            ReturnModel<SsPrGetBranchInfo> rm = new ReturnModel<SsPrGetBranchInfo>();
            try
            {
                // The DI fills this three-slot array through ref. Slot 1 is read as a status and
                // slot 2 as its message.
                var outValue = new object[3];
                List<SsPrGetBranchInfo> dataFromDI = _pdaDI.GetOfflineBranchInfo(req, ref outValue);

                // A status of "0" in slot 1 is reported as failure -16, with slot 2 as the
                // message. Any other value, including null, counts as success and returns the
                // first row or null.
                if (outValue[1]?.ToString() == "0")
                {
                    return CommonDealReturnModel.Fail<SsPrGetBranchInfo>(rm, "-16", outValue[2]?.ToString());
                }

                return CommonDealReturnModel.Success<SsPrGetBranchInfo>(rm, dataFromDI?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<SsPrGetBranchInfo>(rm, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取订单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DalvevioResult<SaleMaster> GetOrderTicketNumber(SsPrPickSaleRequest req, bool isWcfDuplex = true)
        {
            DalvevioResult<SaleMaster> rm = new DalvevioResult<SaleMaster>();
            try
            {
                SaleMaster salemaster = new SaleMaster();
                #region 单据主信息存配货表
                // If no pick-sale master exists yet for flow_no, GetOrderInfoAndPayInfo is called
                // first with a MiniProgramRequest built from branch_no, custid and flow_no. The
                // read below runs after it either way.
                if (!_saleOrderDI.IsExistsSsPrPickSaleMaster(req.flow_no))
                {
                    MiniProgramRequest req1 = new MiniProgramRequest()
                    {
                        BranchNo = req.branch_no,
                        CustId = req.custid,
                        OrderId = req.flow_no
                    };

                    this.GetOrderInfoAndPayInfo(req1, isWcfDuplex);
                }
                #endregion

                #region 返回配货单
                // GetSsPrPickSaleMaster returns status text through this two-slot array. Slot 0
                // and slot 1 are copied into salemaster_ret and salemaster_msg even when no row
                // comes back.
                object[] obj = new object[2];
                var data = _pdaDI.GetSsPrPickSaleMaster(req.flow_no, ref obj);
                salemaster.salemaster_ret = obj[0]?.ToString();
                salemaster.salemaster_msg = obj[1]?.ToString();
                // salemaster.salemaster stays unset when no row is returned, but the result is
                // still Success, so the outcome depends on the ret and msg fields.
                if (data != null && data.Count() > 0)
                {
                    salemaster.salemaster = data.FirstOrDefault();
                }
                #endregion

                return rm.Success(salemaster);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // Exceptions go through this result type's own error path with code 0002, not the
                // -9 used by the ReturnModel handlers.
                return rm.Error("0002", ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Forwards to GetPromotion with the same request and flag.
        /// </summary>
        public ReturnModel<PromotionRespForApi> GetItemSalePromotion(ItemPriceReq req, bool isWcfDuplex = true)
        {
            return this.GetPromotion(req, isWcfDuplex);
        }
        /// <summary>
        /// 下载表版本
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> GetRowVersion(DownStampRequset req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            try
            {
                //签名验证处理
                string sig = EncryptHelper.ValidateSig<DownStampRequset>(req);
                // Same optional signature check as RunDISameMethodWithSig: the signature is
                // compared only when req.sig is non-empty.
                if (!string.IsNullOrEmpty(req.sig) && (sig != req.sig))
                {
                    return CommonDealReturnModel.Fail(rm, "-10", "签名错误");
                }

                var data = _pdaDI.GetRowVersion(req.TableName);
                // Exactly one row is required. Zero rows or several rows for TableName both return
                // -11.
                if (data != null && data.Count == 1)
                {
                    // Only that row's row_version is returned, as the data string.
                    return CommonDealReturnModel.Success(rm, data.FirstOrDefault().row_version);
                }
                else
                {
                    return CommonDealReturnModel.Fail(rm, "-11", "返回记录为空");
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
        }
        /// <summary>
        /// 获取所有RowVersion
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<DownStampsResponse>> GetRowVersion2(DownStampRequset2 req, bool isWcfDuplex = false)
        {
            // MethodBase.GetCurrentMethod().Name is "GetRowVersion2", so PDADI.GetRowVersion2 is
            // called with req. Renaming either method breaks the lookup and returns -9. The
            // one-line list handlers below all follow this pattern.
            return RunDISameMethodWithSig<DownStampRequset2, List<DownStampsResponse>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 单位基础信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitBranchInfo>> GetBitBranchInfoList(BitBranchInfoRequest req, bool isWcfDuplex = false)
        {
            // Calls PDADI.GetBitBranchInfoList by name after the optional signature check.
            // isWcfDuplex is not passed on.
            return RunDISameMethodWithSig<BitBranchInfoRequest, List<BitBranchInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 会员卡信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitClientInfo>> GetBitClientInfoList(BitClientInfoRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitClientInfoRequest, List<BitClientInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 客户商品定价信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitCustPrice>> GetBitCustPriceList(BitCustPriceRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitCustPriceRequest, List<BitCustPrice>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品条码信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemBarcode>> GetBitItemBarcodeList(BitItemBarcodeRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemBarcodeRequest, List<BitItemBarcode>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品基础信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemInfo>> GetBitItemInfoList(BitItemInfoRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemInfoRequest, List<BitItemInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品基础信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public string GetAllItemInfoList(ItemInfoRequest req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rm = new ReturnModel<string>();
            try
            {
                //签名验证处理
                string sig = EncryptHelper.ValidateSig<ItemInfoRequest>(req);
                // A signature mismatch is returned as a JSON string, like every other result of
                // this method, not as a ReturnModel.
                if (!string.IsNullOrEmpty(req.sig) && (sig != req.sig))
                {
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(rm, "-10", "签名错误", ""));
                }

                // category is matched case-insensitively through ToLower. A null category throws,
                // and the catch turns it into a -9 JSON result. The five branches differ only in
                // the DI call and the result type.
                if (req.category.ToLower() == "item")
                {
                    ReturnModel<BitItemInfo3> rrm = new ReturnModel<BitItemInfo3>() { Data = new BitItemInfo3() };
                    // arrReturn starts null and is filled by the DI through ref. Slot 0 is read as
                    // total pages and slot 1 as total records.
                    object[] arrReturn = null;
                    rrm.Data.itemlist = _pdaDI.GetAllItemInfoList(new BitItemInfoRequest2()
                    {
                        currpageindex = req.currpageindex,
                        pagesize = req.pagesize,
                        sig = req.sig
                    }, ref arrReturn);

                    // A null page index or page size is reported as 0. Otherwise its text must
                    // parse as an int, or the catch returns -9. Example: currpageindex 2 and
                    // pagesize 50 come back as curpageindex 2 and curpagesize 50.
                    rrm.Data.curpageindex = int.Parse(req?.currpageindex == null ? "0" : req.currpageindex.ToString());
                    rrm.Data.curpagesize = int.Parse(req?.pagesize == null ? "0" : req.pagesize.ToString());
                    rrm.Data.totalpage = int.Parse(arrReturn[0] == null ? "0" : arrReturn[0].ToString());
                    rrm.Data.totalrecord = int.Parse(arrReturn[1] == null ? "0" : arrReturn[1].ToString());
                    // RecordCount copies totalrecord, and Success is set directly instead of
                    // through CommonDealReturnModel.
                    rrm.RecordCount = rrm.Data.totalrecord;
                    rrm.Success = true;

                    return JsonHelper.ToJsonStr(rrm);
                }
                else if (req.category.ToLower() == "unit")
                {
                    ReturnModel<BitItemUnit3> rrm = new ReturnModel<BitItemUnit3>() { Data = new BitItemUnit3() };
                    object[] arrReturn = null;
                    rrm.Data.itemlist = _pdaDI.GetAllItemUnitList(new BitItemUnitRequest2()
                    {
                        currpageindex = req.currpageindex,
                        pagesize = req.pagesize,
                        sig = req.sig
                    }, ref arrReturn);

                    rrm.Data.curpageindex = int.Parse(req?.currpageindex == null ? "0" : req.currpageindex.ToString());
                    rrm.Data.curpagesize = int.Parse(req?.pagesize == null ? "0" : req.pagesize.ToString());
                    rrm.Data.totalpage = int.Parse(arrReturn[0] == null ? "0" : arrReturn[0].ToString());
                    rrm.Data.totalrecord = int.Parse(arrReturn[1] == null ? "0" : arrReturn[1].ToString());
                    rrm.RecordCount = rrm.Data.totalrecord;
                    rrm.Success = true;

                    return JsonHelper.ToJsonStr(rrm);
                }
                else if(req.category.ToLower() == "barcode"){
                    ReturnModel<BitItemBarcode3> rrm = new ReturnModel<BitItemBarcode3>() { Data = new BitItemBarcode3() };
                    object[] arrReturn = null;
                    rrm.Data.itemlist = _pdaDI.GetAllItemBarcodeList(new BitItemBarcodeRequest2()
                    {
                        currpageindex = req.currpageindex,
                        pagesize = req.pagesize,
                        sig = req.sig
                    }, ref arrReturn);

                    rrm.Data.curpageindex = int.Parse(req?.currpageindex == null ? "0" : req.currpageindex.ToString());
                    rrm.Data.curpagesize = int.Parse(req?.pagesize == null ? "0" : req.pagesize.ToString());
                    rrm.Data.totalpage = int.Parse(arrReturn[0] == null ? "0" : arrReturn[0].ToString());
                    rrm.Data.totalrecord = int.Parse(arrReturn[1] == null ? "0" : arrReturn[1].ToString());
                    rrm.RecordCount = rrm.Data.totalrecord;
                    rrm.Success = true;

                    return JsonHelper.ToJsonStr(rrm);
                }
                else if(req.category.ToLower() == "price")
                {
                    ReturnModel<BitItemPrice3> rrm = new ReturnModel<BitItemPrice3>() { Data = new BitItemPrice3() };
                    object[] arrReturn = null;
                    // The price and supplier lookups also pass branch_no; the item, unit and
                    // barcode lookups do not.
                    rrm.Data.itemlist = _pdaDI.GetAllItemPriceList(new BitItemPriceRequest2()
                    {
                        currpageindex = req.currpageindex,
                        pagesize = req.pagesize,
                        branch_no = req.branch_no,
                        sig = req.sig
                    }, ref arrReturn);

                    rrm.Data.curpageindex = int.Parse(req?.currpageindex == null ? "0" : req.currpageindex.ToString());
                    rrm.Data.curpagesize = int.Parse(req?.pagesize == null ? "0" : req.pagesize.ToString());
                    rrm.Data.totalpage = int.Parse(arrReturn[0] == null ? "0" : arrReturn[0].ToString());
                    rrm.Data.totalrecord = int.Parse(arrReturn[1] == null ? "0" : arrReturn[1].ToString());
                    rrm.RecordCount = rrm.Data.totalrecord;
                    rrm.Success = true;

                    return JsonHelper.ToJsonStr(rrm);
                }
                else if (req.category.ToLower() == "sup")
                {
                    ReturnModel<BitItemSup3> rrm = new ReturnModel<BitItemSup3>() { Data = new BitItemSup3() };
                    object[] arrReturn = null;
                    rrm.Data.itemlist = _pdaDI.GetAllItemSupList(new BitItemSupRequest2()
                    {
                        currpageindex = req.currpageindex,
                        pagesize = req.pagesize,
                        branch_no = req.branch_no,
                        sig = req.sig
                    }, ref arrReturn);

                    rrm.Data.curpageindex = int.Parse(req?.currpageindex == null ? "0" : req.currpageindex.ToString());
                    rrm.Data.curpagesize = int.Parse(req?.pagesize == null ? "0" : req.pagesize.ToString());
                    rrm.Data.totalpage = int.Parse(arrReturn[0] == null ? "0" : arrReturn[0].ToString());
                    rrm.Data.totalrecord = int.Parse(arrReturn[1] == null ? "0" : arrReturn[1].ToString());
                    rrm.RecordCount = rrm.Data.totalrecord;
                    rrm.Success = true;

                    return JsonHelper.ToJsonStr(rrm);
                }
                else
                {
                    // Any other category returns -9, with the category text added to the message.
                    return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(rm, "-9", "req.category错误" +req.category, ""));
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // Errors are serialized too, so every path of this method returns a JSON string.
                return JsonHelper.ToJsonStr(CommonDealReturnModel.Fail(rm, "-9", ex.Message, ""));
            }
        }
        /// <summary>
        /// 商品定价信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemPrice>> GetBitItemPriceList(BitItemPriceRequest req, bool isWcfDuplex = false)
        {
            // Calls PDADI.GetBitItemPriceList by name after the optional signature check.
            // isWcfDuplex is not passed on.
            return RunDISameMethodWithSig<BitItemPriceRequest, List<BitItemPrice>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品特价信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemSmprice>> GetBitItemSmpriceList(BitItemSmpriceRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemSmpriceRequest, List<BitItemSmprice>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品库存数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemStock>> GetBitItemStockList(BitItemStockRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemStockRequest, List<BitItemStock>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品供应关系
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemSup>> GetBitItemSupList(BitItemSupRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemSupRequest, List<BitItemSup>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商品计量单位信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitItemUnit>> GetBitItemUnitList(BitItemUnitRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitItemUnitRequest, List<BitItemUnit>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }

        /// <summary>
        /// 支付方式基础数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitPaymentInfo>> GetBitPaymentInfoList(BitPaymentInfoRequest req, bool isWcfDuplex = false)
        {
            // Calls PDADI.GetBitPaymentInfoList the same way. A signature mismatch returns -10 and
            // a missing method returns -9.
            return RunDISameMethodWithSig<BitPaymentInfoRequest, List<BitPaymentInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 地区信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitRegionInfo>> GetBitRegionInfoList(BitRegionInfoRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitRegionInfoRequest, List<BitRegionInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 商户信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<BitSupcustInfo>> GetBitSupcustInfoList(BitSupcustInfoRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<BitSupcustInfoRequest, List<BitSupcustInfo>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 采购单归档表明细
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<CotPurchaseOrderDetail>> GetCotPurchaseOrderDetailList(CotPurchaseOrderDetailRequest req, bool isWcfDuplex = false)
        {
            // Calls PDADI.GetCotPurchaseOrderDetailList by name. The DI method's return value must
            // be castable to List<CotPurchaseOrderDetail>, or the call reports -9.
            return RunDISameMethodWithSig<CotPurchaseOrderDetailRequest, List<CotPurchaseOrderDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 采购单归档表主表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<CotPurchaseOrderMaster>> GetCotPurchaseOrderMasterList(CotPurchaseOrderMasterRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<CotPurchaseOrderMasterRequest, List<CotPurchaseOrderMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 原始销售单归档表明细表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<CotSalesOrderOriDetail>> GetCotSalesOrderOriDetailList(CotSalesOrderOriDetailRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<CotSalesOrderOriDetailRequest, List<CotSalesOrderOriDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 原始销售单归档表主表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<CotSalesOrderOriMaster>> GetCotSalesOrderOriMasterList(CotSalesOrderOriMasterRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<CotSalesOrderOriMasterRequest, List<CotSalesOrderOriMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 盘点日结表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<IctCheckInit>> GetIctCheckInitList(IctCheckInitRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<IctCheckInitRequest, List<IctCheckInit>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 配送单表主表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<IctDeliveryMaster>> GetIctDeliveryMasterList(IctDeliveryMasterRequest req, bool isWcfDuplex = false)
        {
            return RunDISameMethodWithSig<IctDeliveryMasterRequest, List<IctDeliveryMaster>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
        /// <summary>
        /// 配送单表明细
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        public ReturnModel<List<IctDeliveryDetail>> GetIctDeliveryDetailList(IctDeliveryDetailRequest req, bool isWcfDuplex = false)
        {
            // Same pattern: PDADI must have a public method named GetIctDeliveryDetailList that
            // takes one parameter accepting IctDeliveryDetailRequest.
            return RunDISameMethodWithSig<IctDeliveryDetailRequest, List<IctDeliveryDetail>>(req, MethodBase.GetCurrentMethod().Name, req.sig);
        }
    }
}
