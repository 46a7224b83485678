/*
 * Resolves the caller's log channel from a "token" request header or the single configured
 * customer, checks access tokens and request signatures, and turns result models into UTF-8 JSON
 * streams, optionally logged. Each method stands alone, so a handler must first get a channel with
 * GetSysLogChannelByDuplex and then pass it to ValidateAccessToken and ResultWithLog. Channel and
 * access-token lookups both go through CacheHelper.Get with a factory lambda and an expiry two
 * hours ahead. Every failure is reported in the returned ReturnModel with status "-9", except auth
 * failures, which carry the status returned by the token check.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.ServiceModel.Web;
using System.IO;
using System.Runtime.Serialization.Json;
using Selrolio.BI.Cyravan;
using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.BI.ServerCore
{
    public class MerchantAssistantBase
    {
        /// <summary>
        /// 获取输出日志日志通道、
        /// 需要token请求头
        /// </summary>
        /// <returns></returns>
        protected ReturnModel<SysLogChannel> GetSysLogChannelByDuplex()
        {
            // WebOperationContext.Current is only set inside a WCF web operation, so this method
            // can only run while serving a request.
            WebHeaderCollection webHeaderCollection = System.ServiceModel.Web.WebOperationContext.Current.IncomingRequest.Headers;
            var _token = webHeaderCollection.Get("token");
            // The cache key is built from the raw header, so a missing header gives the key
            // "dwttoken#". The lambda builds the channel result under that key.
            var result = CacheHelper.Get(null, "dwttoken#" + _token, () =>
            {
                //归一部署方式，custId，branchNo 动态获取
                ReturnModel<SysLogChannel> _result = new ReturnModel<SysLogChannel>();
                // This placeholder channel (custId 0) is attached to every failure result, so
                // callers can still log against something.
                SysLogChannel sysLogChannel = new SysLogChannel(0, "", "-1");
                //归一化获取
                List<CustConfigModel> custConfigModelList = CustConfigHelper.GetInstrance();
                // When exactly one customer with exactly one branch is configured, that customer's
                // channel is used and the token is never inspected.
                if (custConfigModelList.Count() == 1 && custConfigModelList.FirstOrDefault().CustConfigBrs.Count() == 1)
                {
                    var custConfigModel = custConfigModelList.FirstOrDefault();
                    sysLogChannel = SysLogChannel.GetInstrance(custConfigModel.CustId, custConfigModel.CustConfigBrs[0].BranchNo, custConfigModel.ProductCode);
                    return CommonDealReturnModel.Success(_result, sysLogChannel);
                }
                //以前独立部署方式
                if (!String.IsNullOrEmpty(_token))
                {
                    // The token must be "custId#branchNo". For example, "12#A01" gives custId 12
                    // and branchNo "A01", while "12" or "12#A#B" fails as malformed.
                    var arrTokenString = _token.Split('#');
                    if (arrTokenString != null && arrTokenString.Count() == 2)
                    {
                        // A non-numeric first part makes Convert.ToInt32 throw a FormatException
                        // instead of returning a failure result.
                        int custId = Convert.ToInt32(arrTokenString[0]);
                        string branchNo = arrTokenString[1];
                        if (custId <= 0 || string.IsNullOrWhiteSpace(branchNo))
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "请传入正确的token", sysLogChannel);
                        }
                        // The checks run in order: the branch entry (Item2) must exist, its
                        // CustSet.IsEnable must be exactly "1", and the customer entry (Item1)
                        // must have a product code.
                        var dicConfig = CustConfigHelper.GetCustConfig(custId, branchNo);
                        if (dicConfig?.Item2 == null)
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "请求的token未匹配相应的商户门店", sysLogChannel);
                        }
                        if (dicConfig?.Item2?.CustSet?.IsEnable != "1")
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "对应的服务未开启", sysLogChannel);
                        }
                        string productCode = dicConfig?.Item1?.ProductCode;
                        if (string.IsNullOrWhiteSpace(productCode))
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "对应的服务未开启，或请求url错误", sysLogChannel);
                        }
                        sysLogChannel = SysLogChannel.GetInstrance(custId, branchNo, productCode);
                        return CommonDealReturnModel.Success(_result, sysLogChannel);
                    }
                    else
                    {
                        return CommonDealReturnModel.Fail(_result, "-9", "token格式不正确", sysLogChannel);
                    }
                }
                // Only reached when the token is null or empty and the single-customer shortcut
                // did not apply.
                return CommonDealReturnModel.Fail(_result, "-9", "请传入token", sysLogChannel);
            }, DateTime.Now.AddHours(2));
            return result;
        }

        /// <summary>
        /// 校验访问Token
        /// </summary>
        /// <param name="cyravanBI"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        protected ReturnModel<object> ValidateAccessToken(CyravanBI cyravanBI, SysLogChannel sysLogChannel, string accessToken)
        {
            var result = new ReturnModel<object>();
            // Preset as a failure so that a null from the cache still yields a failed result.
            CommonDealReturnModel.Fail(result, "-9", "默认不通过");
            var _result = CacheHelper.Get(sysLogChannel, accessToken, () =>
            {
                var authResult = cyravanBI.ValidateAccessToken(new AuthorityVerificationReq() { AccessToken = accessToken });
                // Only these two status codes are returned from the factory. Any other status is
                // copied into the outer result and the factory returns null.
                if (authResult.StatusNo == "-100" || authResult.StatusNo == "-15")
                {
                    return authResult;
                }
                else
                {
                    CommonDealReturnModel.Fail(result, authResult.StatusNo, authResult.Message, authResult.Data);
                    return null;
                }
            }, DateTime.Now.AddHours(2));
            // A null from the cache falls back to the outer result: the copied auth failure if the
            // factory ran, otherwise the preset "-9".
            return _result ?? result;
        }

        /// <summary>
        /// 将 返回结果 转为输出流 并写入日志
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="R"></typeparam>
        /// <param name="req"></param>
        /// <param name="result"></param>
        /// <param name="logBegin"></param>
        /// <returns></returns>
        protected Stream ResultWithLog<T, R>(SysLogChannel sysLogChannel, T Req, ReturnModel<R> result, DateTime logBegin, string funName)
        {
            string ReqString = JsonHelper.ToJsonStr(Req);
            string resString = JsonHelper.ToJsonStr(result);
            // Responses over 10000 characters are logged as their length plus the first 10000
            // characters. For example, a 25000-character response logs "长度【25000】" and then its
            // first 10000 characters.
            SysLogHelper.Info(sysLogChannel, $"{funName} CyravanRestApi {logBegin}", $"请求耗时{(DateTime.Now - logBegin).TotalSeconds}\n请求参数{ReqString}\n响应结果{(resString.Length > 10000 ? $"长度【{resString.Length}】" + resString.Substring(0, 10000) : resString)}");

            // The stream always holds the full, untruncated JSON.
            return new MemoryStream(Encoding.UTF8.GetBytes(resString));
        }

        /// <summary>
        /// 将 返回结果 转为输出流
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <param name="result"></param>
        /// <returns></returns>
        protected Stream Result<R>(ReturnModel<R> result)
        {
            string resString = JsonHelper.ToJsonStr(result);

            return new MemoryStream(Encoding.UTF8.GetBytes(resString));
        }

        /// <summary>
        /// 校验签名
        /// </summary>
        /// <param name="paras"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        protected ReturnModel<Object> ValidateSign(Dictionary<string, string> paras, string sign)
        {
            var result = new ReturnModel<object>();
            // A blank sign fails at once, without hashing.
            if (!string.IsNullOrWhiteSpace(sign))
            {
                //按key的升序，value做md5加密
                var objDicSort = paras.OrderBy(objDic => objDic.Key);
                StringBuilder strInfo = new StringBuilder();
                foreach (var item in objDicSort)
                {
                    if (!string.IsNullOrWhiteSpace(item.Value))
                    {
                        strInfo.Append(item.Value);
                    }
                }
                // The fixed suffix literal is appended before hashing, and the MD5 text must equal
                // sign exactly, as a case-sensitive string comparison.
                if (EncryptHelper2.EnMD5((strInfo.ToString() + "YOUR_SIGN_SALT")) == sign)
                {
                    return CommonDealReturnModel.Success(result);
                }
            }
            return CommonDealReturnModel.Fail(result, "-9", "鉴权不通过");
        }
    }
}
