/*
 * Serves PDA REST handlers by running one request pipeline: resolve a log channel from the "token"
 * header or the single configured customer, build a PDABI through ObjectFactoryHelper for that
 * channel, optionally validate an access token, run the caller's delegate, and log and return the
 * result as a UTF-8 stream. RunBIMethodWithValidToken and RunBIMethod drive this sequence.
 * GetSysLogChannelByDuplex, ValidateAccessToken and ResultWithLog supply the steps, and the two
 * lookups go through CacheHelper.Get with two-hour expiries. A failed step returns its own failure
 * model as the response, and later steps do not run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.BI.PDA;
namespace Selrolio.BI.ServerCore
{
    public class PDARestResolverBase
    {
        /// <summary>
        /// 获取输出日志日志通道、
        /// 需要token请求头
        /// </summary>
        /// <returns></returns>
        protected ReturnModel<SysLogChannel> GetSysLogChannelByDuplex()
        {
            WebHeaderCollection webHeaderCollection = System.ServiceModel.Web.WebOperationContext.Current.IncomingRequest.Headers;
            var _token = webHeaderCollection.Get("token");
            // The "pdatoken#" prefix keeps these cache entries apart from other keys built from
            // the same header value.
            var result = CacheHelper.Get(null, "pdatoken#" + _token, () =>
            {
                //归一部署方式，custId，branchNo 动态获取
                ReturnModel<SysLogChannel> _result = new ReturnModel<SysLogChannel>();
                SysLogChannel sysLogChannel = new SysLogChannel(0, "", "-1");
                //归一化获取
                List<CustConfigModel> custConfigModelList = CustConfigHelper.GetInstrance();
                // With exactly one customer and one branch configured, the token is ignored and
                // that customer's channel is used.
                if (custConfigModelList.Count() == 1 && custConfigModelList.FirstOrDefault().CustConfigBrs.Count() == 1)
                {
                    var custConfigModel = custConfigModelList.FirstOrDefault();
                    sysLogChannel = SysLogChannel.GetInstrance(custConfigModel.CustId, custConfigModel.CustConfigBrs[0].BranchNo, custConfigModel.ProductCode);
                    return CommonDealReturnModel.Success(_result, sysLogChannel);
                }
                //以前独立部署方式
                if (!String.IsNullOrEmpty(_token))
                {
                    // Expected format is "custId#branchNo", such as "12#A01". Any other part count
                    // fails as malformed.
                    var arrTokenString = _token.Split('#');
                    if (arrTokenString != null && arrTokenString.Count() == 2)
                    {
                        // A non-numeric customer part throws a FormatException rather than
                        // returning a failure result.
                        int custId = Convert.ToInt32(arrTokenString[0]);
                        string branchNo = arrTokenString[1];
                        if (custId <= 0 || string.IsNullOrWhiteSpace(branchNo))
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "请传入正确的token", sysLogChannel);
                        }
                        var dicConfig = CustConfigHelper.GetCustConfig(custId, branchNo);
                        if (dicConfig?.Item2 == null)
                        {
                            return CommonDealReturnModel.Fail(_result, "-9", "请求的token未匹配相应的商户门店", sysLogChannel);
                        }
                        // The service counts as enabled only when IsEnable is exactly "1". Null or
                        // any other value fails.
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
                // A null or empty token falls through to here and fails with status "-9" and the
                // placeholder channel built above (custId 0).
                return CommonDealReturnModel.Fail(_result, "-9", "请传入token", sysLogChannel);
            }, DateTime.Now.AddHours(2));
            return result;
        }

        /// <summary>
        /// 校验访问Token
        /// </summary>
        /// <param name="pdaBI"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        protected ReturnModel<string> ValidateAccessToken(PDABI pdaBI, SysLogChannel sysLogChannel, string accessToken)
        {
            var result = new ReturnModel<string>();
            // Preset failure returned when the cache gives back null.
            CommonDealReturnModel.Fail(result, "-9", "默认不通过");
            var _result = CacheHelper.Get(sysLogChannel, accessToken, () =>
            {
                var authResult = pdaBI.ValidateAccessToken(accessToken);
                // Only these two statuses are returned from the factory. Others are copied into
                // the outer result, and the factory returns null.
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
            // The fallback carries the copied auth failure if the factory ran, otherwise the
            // preset "-9".
            return _result ?? result;
        }

        /// <summary>
        /// 将 返回结果 转为输出流 并写入日志
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="req"></param>
        /// <param name="result"></param>
        /// <param name="logBegin"></param>
        /// <returns></returns>
        protected Stream ResultWithLog<T>(SysLogChannel sysLogChannel, T Req, object result, DateTime logBegin, string funName)
        {
            string ReqString = JsonHelper.ToJsonStr(Req);
            // A string result is written out as-is, so a delegate can return prebuilt JSON. Any
            // other object is serialized first.
            string resString = result is string ? result as string : JsonHelper.ToJsonStr(result);
            // Responses longer than 10000 characters are logged as their length plus the first
            // 10000 characters, while the stream below keeps all of them.
            SysLogHelper.Info(sysLogChannel, $"{funName} PdaRestApi {logBegin}", $"请求耗时{(DateTime.Now - logBegin).TotalSeconds}\n请求参数{ReqString}\n响应结果{(resString.Length > 10000 ? $"长度【{resString.Length}】" + resString.Substring(0, 10000) : resString)}");
            return new MemoryStream(Encoding.UTF8.GetBytes(resString));
        }

        /// <summary>
        /// 步骤：获取日志通道 -> 实例化对应 BI 对象 -> 验证token 合法性 -> 调用对应方法并获取返回值 -> 日志记录 -> 返回输出流
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="req"></param>
        /// <param name="accessToken"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected Stream RunBIMethodWithValidToken<T>(T req, string accessToken, Func<PDABI, object> method, string funName)
        {
            // Captured before the channel lookup, so the logged elapsed time covers the whole
            // pipeline.
            DateTime dateTime = DateTime.Now;
            ReturnModel<SysLogChannel> channelResult = GetSysLogChannelByDuplex();
            // The placeholder channel has custId 0, so this check rejects it even when Data is not
            // null.
            if (!channelResult.Success || channelResult.Data == null || channelResult.Data.custId <= 0)
            {
                // No valid channel exists yet, so the failure is logged with a null channel.
                return ResultWithLog(null, req, channelResult, dateTime, funName);
            }
            // The PDABI instance is built for this channel and passed both to token validation and
            // to the delegate.
            PDABI servicer = ObjectFactoryHelper<PDABI>.GetInstrance(channelResult.Data);
            // The token check needs the channel and servicer, so it must come after the two steps
            // above.
            var valRes = ValidateAccessToken(servicer, channelResult.Data, accessToken);

            if (!valRes.Success)
            {
                return ResultWithLog(channelResult.Data, req, valRes, dateTime, funName);
            }

            // The delegate runs only after the token passed, and whatever it returns is serialized
            // or written as-is by ResultWithLog.
            var result = method(servicer);
            return ResultWithLog(channelResult.Data, req, result, dateTime, funName);
        }

        /// <summary>
        /// 步骤：获取日志通道 -> 实例化对应 BI 对象 -> 调用对应方法并获取返回值 -> 日志记录 -> 返回输出流
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="req"></param>
        /// <param name="method"></param>
        /// <param name="funName"></param>
        /// <returns></returns>
        protected Stream RunBIMethod<T>(T req, Func<PDABI, object> method, string funName)
        {
            // Same pipeline as RunBIMethodWithValidToken without the access-token check, so any
            // request that resolves a valid channel reaches the delegate.
            DateTime dateTime = DateTime.Now;
            ReturnModel<SysLogChannel> channelResult = GetSysLogChannelByDuplex();
            if (!channelResult.Success || channelResult.Data == null || channelResult.Data.custId <= 0)
            {
                return ResultWithLog(null, req, channelResult, dateTime, funName);
            }
            PDABI servicer = ObjectFactoryHelper<PDABI>.GetInstrance(channelResult.Data);

            var result = method(servicer);
            return ResultWithLog(channelResult.Data, req, result, dateTime, funName);
        }
    }
}
