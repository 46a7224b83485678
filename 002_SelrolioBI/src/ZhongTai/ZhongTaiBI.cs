/*
 * Wraps the ZhongTai HTTP API for member lookup, coupons, card payments, refunds, recharges and
 * order upload, and maps the replies onto ERP-side models. The constructor checks configuration,
 * loads the merchant id and key through a stored procedure, then starts a background login. That
 * login walks the customer's branches and stores the first merchant admin id it receives in
 * `_shopAdminId`. Every other call goes through RequestApi, which signs the body with
 * GenerateRequsetJson, waits for that login and sends `_shopAdminId` as a header. Order upload
 * turns two shapes of sales request into goods and payment lines in cents (yuan × 100), looking up
 * item data with per-product-code SQL.
 */
using Selrolio.DI;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Model.ZhongTai;
using Newtonsoft.Json;
using Quartz;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Selrolio.BI.ZhongTai
{
    /// <summary>
    /// Instances are tied to one SysLogChannel. Its product code picks the SQL and field mappings,
    /// and its customer id picks the branches used at login. Create it only after IsZhongTai is
    /// true, because the constructor throws otherwise.
    /// </summary>
    public class ZhongTaiBI
    {
        #region 属性定义
        /// <summary>
        /// Channel passed to every log call, every HTTP call and every database helper. The
        /// customer id and product code are read from it.
        /// </summary>
        private SysLogChannel _sysLogChannel;
        /// <summary>
        /// Copied from the channel in the constructor and never blank after it. Product codes
        /// decide the item SQL in GetItemDetails, whether goodsId is filled, and whether gradeId
        /// replaces erpCode as the card type (codes "18" and "32").
        /// </summary>
        private string _productCode;

        /// <summary>
        /// Merchant id from the configuration row. It is sent trimmed as loginCode, and at login it
        /// is also the plaintext of the AES-encrypted password.
        /// </summary>
        public string _mid { get; set; }

        /// <summary>
        /// Merchant key sent trimmed as loginKey. RequestApi replaces it with asterisks before a
        /// request body is logged.
        /// </summary>
        public string _key { get; set; }

        /// <summary>
        /// Set at most once, by the first login reply that carries a merchantAdminId. Later replies
        /// are ignored while it is non-blank. It is sent as the shopAdminId header on every
        /// request, and stays null if no login succeeds.
        /// </summary>
        private string _shopAdminId { get; set; }

        /// <summary>
        /// Background login started by the constructor. RequestApi waits on it before each
        /// non-login request, so the shopAdminId header is filled whenever the login produced one.
        /// </summary>
        private Task _loginTask { get; set; }
        #endregion

        #region 辅助方法
        /// <summary>
        /// Gets the instance from ObjectFactoryHelper for this channel instead of calling the
        /// constructor directly. Callers go through here to get one ZhongTaiBI per channel.
        /// </summary>
        public static ZhongTaiBI GetInstrance(SysLogChannel sysLogChannel)
        {
            return ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(sysLogChannel);
        }

        /// <summary>
        /// 更新读取账套设置是否属于中台账套，状态是否改变
        /// </summary>
        /// <param name="sysLogChannel"></param>
        public static bool UpdateFlagForIsZhongTai(SysLogChannel sysLogChannel)
        {
            // Product codes with no SQL branch leave this empty, so they return false without
            // touching the database.
            string sql = string.Empty;
            // Codes "2", "27" and "24" read the flag from sys_t_system. The outer `if exists`
            // keeps the query from failing on databases without that table; in that case the
            // scalar is empty and the result is false.
            if (sysLogChannel.productCode == "2" || sysLogChannel.productCode == "27" || sysLogChannel.productCode == "24")//海鼎在下面表
            {
                // A row comes back only when zt_system equals '1', so any non-blank scalar means
                // the flag is on.
                sql = "if exists(select 1 from sysobjects where name = 'sys_t_system') begin " +
                    "SELECT sys_var_value FROM sys_t_system WHERE sys_var_id = 'zt_system' and sys_var_value='1' end";
            }
            else if (sysLogChannel.productCode == "22")//雪豹在下面表
            {
                // Code "22" treats the setting as on only when the parameter value is exactly
                // 'platform'.
                sql = "if exists(select 1 from sysobjects where name = 't_sys_parm') begin SELECT fval from t_sys_parm where fno='rt.pos.setup.vip.model' and fval='platform' end";
            }
            else if (sysLogChannel.productCode == "18" || sysLogChannel.productCode == "32")//e10
            {
                // Codes "18" and "32" check the Retail_OpenYs setting for '1' in SysSetting, again
                // guarded by a table-existence test.
                sql = "if exists(select 1 from sysobjects where name = 'SysSetting') begin SELECT Value from SysSetting where id='Retail_OpenYs' and Value='1' end";
            }

            if (!string.IsNullOrWhiteSpace(sql))
            {
                // ExecuteScalar with isSqlText runs the batch as plain text, not as a stored
                // procedure name.
                var flag = ObjectFactoryHelper<BaseDI>.GetInstrance(sysLogChannel)
                    .ExecuteScalar<string>(sql, isSqlText: true);
                // A null or whitespace scalar covers both a missing table and a row that does not
                // match the filter.
                if (!string.IsNullOrWhiteSpace(flag))
                {
                    return true;
                }
                return false;
            }
            return false;
        }


        /// <summary>
        /// 是否是中台模式
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <returns></returns>
        public static bool IsZhongTai(SysLogChannel sysLogChannel)
        {
            // Reads the customer configuration, which is the same source the constructor checks.
            // It decides the mode from IsZhongTai alone, not from the ERP table flag that
            // UpdateFlagForIsZhongTai reads.
            var keyVal = CustConfigHelper.GetCustConfig(sysLogChannel);
            // The null-conditionals give false when there is no configuration or no Item2. Only
            // the exact string "1" counts as enabled.
            if (keyVal?.Item2?.CustSet.IsZhongTai == "1")
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 中台对接新增代码
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sysLogChannel"></param>
        public ZhongTaiBI(SysLogChannel sysLogChannel)
        {
            // Every check failure is thrown, logged by the catch below and rethrown. A caller gets
            // no half-built object, and the login is never started unless all checks pass.
            try
            {
                // Set first so the catch block and every later helper have a channel to log
                // against.
                _sysLogChannel = sysLogChannel;

                //获取主数据档的配置信息
                var keyVal = CustConfigHelper.GetCustConfig(_sysLogChannel);
                // The product code is taken from the channel, not from the configuration that was
                // just read. The check below rejects a blank value.
                _productCode = _sysLogChannel.productCode;
                if (string.IsNullOrWhiteSpace(_productCode))
                {
                    throw new Exception("CustConfigHelper初始化数据异常");
                }
                // Construction is refused unless the customer configuration has the mode on, so
                // every public method can assume it.
                if (keyVal?.Item2?.CustSet.IsZhongTai != "1")
                {
                    throw new Exception("当前配置还未开启有数模式");
                }
                // All endpoint URLs are built from this host. With it empty no request could be
                // formed.
                if (string.IsNullOrEmpty(AppConfigHelper._ZhongTaiApiHost))
                {
                    throw new Exception("未配置中台api地址！");
                }
                // Reads merchant id and key from the ERP database through the zt_pr_get_config
                // procedure. A null here means the procedure returned no row, or no list at all.
                var cfgData = GetZhongTaiConfigInfo();
                if (cfgData == null)
                {
                    throw new Exception("erp未配置中台商户编号和密钥");
                }

                // Stored untrimmed. GenerateRequsetJson and the log masking trim them when they
                // are used.
                _key = cfgData.key;
                _mid = cfgData.mid;

                // Runs the branch-by-branch login on a pool thread so the constructor does not
                // block on HTTP. That login catches and logs its own errors, so waiting on it
                // later does not throw even when no login succeeded.
                _loginTask = Task.Factory.StartNew(() => { ZhongTaiCashierLogin(); });
            }
            catch (System.Exception ex)
            {
                //记录错 误
                SysLogHelper.Error(sysLogChannel, ex);
                //直接向出抛异常
                throw ex;
            }
        }

        /// <summary>
        /// 中台通用请求参数解析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="timestamp"></param>
        /// <param name="islogin"></param>
        /// <returns></returns>
        public string GenerateRequsetJson(object data, string timestamp = null, bool islogin = false)
        {
            // Builds the signed envelope that wraps every request. The business object goes into
            // reqData, and the signature covers the envelope fields computed here.
            ZhongTaiBaseRequest requset = new ZhongTaiBaseRequest();
            // Trimming keeps stray whitespace in the configuration row out of both the sent
            // credentials and the signature built from them.
            requset.loginCode = _mid?.Trim();
            requset.loginKey = _key?.Trim();
            // The local MAC address is part of the signed envelope, so it has to be set before
            // GetSign or GetLoginSign runs.
            requset.macAddress = MacHelper.GetMacAddress();

            requset.reqData = data;
            // Login callers pass their own timestamp, because the same value also keys the
            // password encryption. Other calls get the current local time in milliseconds since
            // the Unix epoch.
            requset.timestamp = timestamp ?? (DateTimeHelper.ToUnixTimeStamp(DateTime.Now, "ms")).ToString();
            // Login and normal requests build their sign strings differently, GetLoginSign versus
            // GetSign. Both are MD5-hashed into sign.
            if (islogin == true) //登陆需要的加密参数 mac地址总是第一个，这种中台接口要注意
            {
                requset.sign = EncryptHelper2.EnMD5(requset.GetLoginSign());
            }
            else //Erp需要的加密参数差异1.总是带入loginCode,2.mac地址总是第一个
            {
                requset.sign = EncryptHelper2.EnMD5(requset.GetSign());
            }
            // Returns the serialized envelope. RequestApi posts this string as the body.
            return JsonHelper.ToJsonStr(requset);
        }

        /// <summary>
        /// 通用请求中台API方法
        /// </summary>
        /// <param name="api"></param>
        /// <param name="requestData"></param>
        /// <param name="timestamp"></param>
        /// <param name="islogin"></param>
        /// <returns></returns>
        protected string RequestApi(string api, object requestData, string timestamp = null, bool islogin = false)
        {
            try
            {
                // The body is built before the wait below, because the signature does not depend
                // on `_shopAdminId`.
                string data = GenerateRequsetJson(requestData, timestamp, islogin);
                // The login task calls this method itself with islogin true. Skipping the wait for
                // login calls keeps that task from blocking on itself forever.
                if (islogin == false) //等待后台收银登录取得shopAdminId
                {
                    _loginTask?.Wait();
                }
                // A new header dictionary per call, so the header always carries the current
                // `_shopAdminId`, null included.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("shopAdminId", _shopAdminId);
                // Item1 of the result is taken as transport success, and Item2 holds the response
                // text or the error text.
                var response = HttpHelper.PostHttp(_sysLogChannel, api, data, "UTF-8", headers);
                // Any occurrence of the trimmed key in the body is replaced with asterisks, so the
                // key does not reach the log. With no key configured the body is logged as is.
                string logData = string.IsNullOrWhiteSpace(_key) ? data : data.Replace(_key.Trim(), "******");
                SysLogHelper.Info(_sysLogChannel, "ZhongTaiBI", $"url:{api},响应结果:{response.Item1},请求参数:{logData},返回结果:{response.Item2}");

                // Only transport success is checked here. Business codes inside the JSON are left
                // to each caller, which deserialize and test `code` themselves.
                if (response.Item1)
                {
                    return response.Item2;
                }
                // A transport failure becomes an exception carrying the response text. The catch
                // below logs it with the URL and rethrows, so callers see HTTP failures as
                // exceptions, not as null results.
                throw new Exception(response.Item2);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "ZhongTaiBI", " url: " + api + ",Message:" + ex.Message + ",StackTrace:" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 中台收银登录并获取shopAdminId(中台和PDA共用)
        /// </summary>
        public void ZhongTaiCashierLogin()
        {
            #region 获取门店信息
            // Logs into the API once per branch that has a cashier. Only the first merchantAdminId
            // received is kept. Any exception ends the loop and is only logged, so `_shopAdminId`
            // may stay null.
            try
            {
                //门店号
                int custid = _sysLogChannel.custId;
                // Fetches the customer's branch list from the base service. The JSON body is built
                // by concatenation, with CustId sent as a string.
                var branchResponse = HttpHelper.PostHttp<KmmResult<List<BranchInfoModel>>>(_sysLogChannel, AppConfigHelper._baseUrl + "/api/base/ClientSync/GetBranchInfoList", "{\"CustId\":\"" + custid.ToString() + "\"}");
                // With no list, no login is attempted and `_shopAdminId` stays null for the life
                // of this instance.
                if (branchResponse.Item1 && branchResponse.Item2 != null && branchResponse.Item2.data != null)
                {
                    // One timestamp is shared by every branch login in this pass. It is used both
                    // as the envelope timestamp and as the MD5 input that keys the password
                    // encryption, so the two must match.
                    string ts = DateTimeHelper.ToUnixTimeStamp(System.DateTime.Now, "ms").ToString();
                    string url = AppConfigHelper._pdaUrl + "/api/PDA/PDAApi/GetPayAccountCode";
                    // Branches are tried in the order the service returns them. Once
                    // `_shopAdminId` is set, later branches are still logged in, but their admin
                    // ids are ignored.
                    foreach (BranchInfoModel branchInfo in branchResponse.Item2.data)
                    {
                        // Asks the PDA service for the cashier assigned to this customer and
                        // branch.
                        var response = HttpHelper.PostHttp<KmmResult<PayAccountCode>>(_sysLogChannel, url, new CustIdBranchNo
                        {
                            CustId = custid,
                            BranchNo = branchInfo.BranchId
                        });
                        // Branches with no cashier number are skipped, because the login needs
                        // one.
                        if (response.Item1 && !string.IsNullOrWhiteSpace(response.Item2?.data?.CashierNo))
                        {
                            // The password is the merchant id encrypted with AES, keyed by the MD5
                            // of the shared timestamp. The server can only check it against the
                            // same timestamp value carried in the envelope.
                            var req = new
                            {
                                cashierNo = response.Item2.data.CashierNo,
                                cashierName = response.Item2.data.CashierName,
                                appId = "00000000-0000-0000-0000-000000000000",
                                password = EncryptHelper2.AESEncrypt(_mid, EncryptHelper2.EnMD5(ts)),
                                branchNo = branchInfo.BranchId,
                                branchName = branchInfo.BranchName
                            };

                            // Passes ts and islogin true, so the envelope uses the login signature
                            // and RequestApi does not wait on the task that is running this code.
                            var responseResult0 = JsonHelper.ToJsonT<ZhongTaiResponseResult<LoginAndSynRespose>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/common/login/mLoginAndSyn", req, ts, true));
                            // The blank check makes the first successful branch win. A null reply
                            // or a missing shopMessageVO leaves the field for the next branch.
                            if (responseResult0 != null && responseResult0.data?.shopMessageVO?.merchantAdminId != null && string.IsNullOrWhiteSpace(_shopAdminId))
                            {
                                _shopAdminId = Convert.ToString(responseResult0.data.shopMessageVO.merchantAdminId);
                                SysLogHelper.Info(_sysLogChannel, "ZhongTaiBI.shopAdminId", _shopAdminId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. That keeps the background task from faulting,
                // so RequestApi's Wait does not throw because of a failed login.
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            #endregion
        }

        /// <summary>
        /// 中台收银登录并获取shopAdminId(中台和PDA共用)
        /// </summary>
        public void ZhongTaiCashierLogin(string cashierNo, string cashierName, string branchNo, string branchName)
        {
            // Same login as the loop above, but for one given cashier and branch. It can be called
            // directly, for example from PDA code.
            try
            {
                // A fresh timestamp is used both for the envelope and to key the password
                // encryption, as in the branch loop.
                string timestamp = DateTimeHelper.ToUnixTimeStamp(System.DateTime.Now, "ms").ToString();
                var request = new
                {
                    cashierNo = cashierNo,
                    cashierName = cashierName,
                    appId = "00000000-0000-0000-0000-000000000000",
                    password = EncryptHelper2.AESEncrypt(this._mid, EncryptHelper2.EnMD5(timestamp)),
                    branchNo = branchNo,
                    branchName = branchName
                };
                // islogin true selects the login signature and skips the wait on `_loginTask`.
                var response2 = RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/common/login/mLoginAndSyn", request, timestamp, true);
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<LoginAndSynRespose>>(response2);
                // Does nothing when `_shopAdminId` is already set, so this overload cannot replace
                // an admin id obtained earlier.
                if (responseResult != null && responseResult.data?.shopMessageVO?.merchantAdminId != null && string.IsNullOrWhiteSpace(_shopAdminId))
                {
                    _shopAdminId = Convert.ToString(responseResult.data.shopMessageVO.merchantAdminId);
                    SysLogHelper.Info(_sysLogChannel, "ZhongTaiBI.shopAdminId", _shopAdminId);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets no result and can only tell success by
                // whether `_shopAdminId` became set.
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// 会员详情查询(对外接口)(当前系统所用)
        /// </summary>
        /// <returns></returns>
        public SsPrGetVipDetailZT ZhongTaiGetVipDetail(string userSerNumber)
        {
            // Converts the core member lookup into the ERP detail shape. ret stays "0" unless a
            // member was found.
            SsPrGetVipDetailZT erpResponse = new SsPrGetVipDetailZT();
            erpResponse.ret = "0"; //未返回则失败
            // Item1 is the first matching member or null, and Item2 is the reason text. Exceptions
            // from RequestApi are not caught here.
            var response = ZhongTaiGetVipInfoCore(userSerNumber);
            var responseResult = response.Item1;
            // Points and balance are set to "0" on failure so callers that parse them do not meet
            // empty strings.
            if (responseResult == null)
            {
                erpResponse.msg = "卡号" + userSerNumber + "无法识别:" + response.Item2;
                erpResponse.card_jf = "0";
                erpResponse.card_amt = "0";
                return erpResponse;
            }

            erpResponse.msg = "";
            erpResponse.ret = "1";
            erpResponse.card_no = responseResult.cardNo;
            erpResponse.card_name = responseResult.name;
            erpResponse.card_jf = responseResult.currentIntegralB.ToString();
            erpResponse.type_no = responseResult.erpCode;
            // Codes "18" and "32" use the numeric gradeId as the card type instead of erpCode.
            if (_productCode == "18" || _productCode == "32")//e10
            {
                erpResponse.type_no = responseResult.gradeId.ToString();
            }
            erpResponse.type_nam = responseResult.gradeName;
            erpResponse.tel_no = responseResult.tel;
            // The balance arrives in cents. For example 12345 becomes 123.45 and is formatted
            // "123.45", and a null balance gives "0.00".
            erpResponse.card_amt = (responseResult.rechargeBalance.GetValueOrDefault() * 0.01).ToString("#0.00");
            erpResponse.userId = responseResult.userId;
            // discount is passed through unscaled. ZhongTaiGetVipInfo is the method that turns it
            // into a rate.
            erpResponse.discount = responseResult.discount == null ? "0" : responseResult.discount.Value.ToString();
            erpResponse.preferentialType = "";
            // preferentialType stays an empty string when the API sends none.
            if (responseResult.preferentialType != null)
            {
                erpResponse.preferentialType = responseResult.preferentialType.Value.ToString();
            }
            return erpResponse;
        }

        /// <summary>
        /// 会员详情查询(核心代码)
        /// </summary>
        /// <returns></returns>
        public Tuple<ZhongTaiVipDetailResponse, string> ZhongTaiGetVipInfoCore(string userSerNumber)
        {
            //仅支持实体卡号
            if (!string.IsNullOrEmpty(userSerNumber))
            {
                // Only page 1 with up to 10 rows is requested, and the caller receives just the
                // first row.
                var req = new ListRequest<VipRequest>();
                req.rows = 10;
                req.page = 1;
                req.paramRequest = new VipRequest { userSerNumber = userSerNumber };
                string url = AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/member/cashSelf/queryMemberList";
                // RequestApi throws on transport failure. The deserialized reply can still carry a
                // non-zero business code.
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipDetailListResponse<List<ZhongTaiVipDetailResponse>>>>(RequestApi(url, req));
                // Code 0 means the query ran. A successful query with no rows is reported
                // separately from an API error.
                if (responseResult != null && responseResult.code == 0)
                {
                    // results is read without a null check on data, so a code-0 reply is expected
                    // to carry a data object.
                    if (responseResult.data.results != null && responseResult.data.results.Count > 0)
                    {
                        return Tuple.Create(responseResult.data.results[0], "成功");
                    }
                    else
                    {
                        return Tuple.Create((ZhongTaiVipDetailResponse)null, "未找到对应卡号");
                    }
                }
                // A non-zero code returns the server message. A reply that did not deserialize
                // falls back to the generic text.
                return Tuple.Create((ZhongTaiVipDetailResponse)null, responseResult?.msg ?? "会员查询异常");
            }
            // An empty card number returns an error tuple without calling the API.
            return Tuple.Create((ZhongTaiVipDetailResponse)null, "会员卡号为空");
        }

        /// <summary>
        /// 会员详情查询(核心代码)
        /// </summary>
        /// <returns></returns>
        public Tuple<List<ZhongTaiVipDetailResponse>, string> ZhongTaiGetVipInfoCoreList(string userSerNumber)
        {
            //仅支持实体卡号
            if (!string.IsNullOrEmpty(userSerNumber))
            {
                // Same query as ZhongTaiGetVipInfoCore, but the whole first page of up to 10
                // members is returned.
                var req = new ListRequest<VipRequest>();
                req.rows = 10;
                req.page = 1;
                req.paramRequest = new VipRequest { userSerNumber = userSerNumber };
                string url = AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/member/cashSelf/queryMemberList";
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipDetailListResponse<List<ZhongTaiVipDetailResponse>>>>(RequestApi(url, req));
                if (responseResult != null && responseResult.code == 0)
                {
                    if (responseResult.data.results != null && responseResult.data.results.Count > 0)
                    {
                        return Tuple.Create(responseResult.data.results, "成功");
                    }
                    else
                    {
                        return Tuple.Create((List<ZhongTaiVipDetailResponse>)null, "未找到对应卡号");
                    }
                }
                return Tuple.Create((List<ZhongTaiVipDetailResponse>)null, responseResult?.msg ?? "会员查询异常");
            }
            return Tuple.Create((List<ZhongTaiVipDetailResponse>)null, "会员卡号为空");
        }

        /// <summary>
        /// 会员详情查询(对应接口IVipService使用)
        /// </summary>
        /// <returns></returns>
        public VipInfo ZhongTaiGetVipInfo(string userSerNumber)
        {
            // Builds the VipInfo used for pricing. A null from the core lookup gives null here,
            // with the reason dropped.
            var response = ZhongTaiGetVipInfoCore(userSerNumber);
            var responseResult = response.Item1;
            if (responseResult == null)
            {
                return null;
            }
            // yh_flag is "1" only for preferential types 1 and 2. Any other or missing type gives
            // "0".
            var yh_flag = responseResult.preferentialType != null && (responseResult.preferentialType.Value == 1 || responseResult.preferentialType.Value == 2) ? "1" : "0";
            // sale_way stays empty and vip_discount stays 0 when the type is neither 1 nor 2.
            var sale_way = ""; //0是折扣、1是折让
            var vip_discount = 0.0m;
            // Type 1 is a percentage: a discount of 85 becomes rate 0.85. Type 2 keeps the value
            // as sent. Both set sale_way even when discount is null.
            if (responseResult.preferentialType != null)
            {
                if (responseResult.preferentialType.Value == 1)
                {
                    sale_way = "0";
                    if (responseResult.discount != null)
                    {
                        // The double multiply is converted to decimal, so 85 × 0.01 is stored as
                        // 0.85.
                        vip_discount = Convert.ToDecimal(responseResult.discount.Value * 0.01);
                    }
                }
                else if (responseResult.preferentialType.Value == 2)
                {
                    sale_way = "1";
                    if (responseResult.discount != null)
                    {
                        // For type 2 the value is taken as sent, with no scaling.
                        vip_discount = (decimal)responseResult.discount.Value;
                    }
                }
            }
            // Points default to 0 when currentIntegralB is null.
            var result = new VipInfo
            {
                card_id_ZT = responseResult.userId,
                card_no = responseResult.cardNo,
                yh_flag = yh_flag,
                sale_way = sale_way,
                vip_discount = vip_discount,
                card_type_no_ZT = responseResult.erpCode,
                vip_integral = responseResult.currentIntegralB ?? 0,
            };
            // Codes "18" and "32" replace the card type with the numeric gradeId, as in the detail
            // methods.
            if (_productCode == "18" || _productCode == "32")//e10
            {
                result.card_type_no_ZT = responseResult.gradeId.ToString();
            }
            return result;
        }

        /// <summary>
        /// 获取营销卡信息
        /// </summary>
        /// <param name="userSerNumber"></param>
        /// <returns></returns>
        public Tuple<ZhongTaiEntityCardsQueryResponse, string> ZhongTaiGetEntityCard(string userSerNumber)
        {
            // Looks up a card by entity number with cardCategoryId 2, and returns the first card
            // on page 1 of up to 10. Result tuples follow the same three cases as the member
            // lookup.
            if (!string.IsNullOrEmpty(userSerNumber))
            {
                var req = new ListRequest<EntityCardRequest>();
                req.rows = 10;
                req.page = 1;
                // The category filter 2 matches cardCategoryId 2, the value
                // ZhongTaiEntityCardRecharge also sends.
                req.paramRequest = new EntityCardRequest { cardCategoryId = 2, entityNo = userSerNumber };
                string url = AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/entityCard/queryEntityCardPage";
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipDetailListResponse<List<ZhongTaiEntityCardsQueryResponse>>>>(RequestApi(url, req));
                // As in the member lookup, data is expected to be present when code is 0.
                if (responseResult != null && responseResult.code == 0)
                {
                    if (responseResult.data.results != null && responseResult.data.results.Count > 0)
                    {
                        return Tuple.Create(responseResult.data.results[0], "成功");
                    }
                    else
                    {
                        return Tuple.Create((ZhongTaiEntityCardsQueryResponse)null, "未找到对应购物卡");
                    }
                }
                return Tuple.Create((ZhongTaiEntityCardsQueryResponse)null, responseResult?.msg ?? "购物卡查询异常");
            }
            return Tuple.Create((ZhongTaiEntityCardsQueryResponse)null, "购物卡号为空");
        }

        /// <summary>
        /// 获取营销卡信息
        /// </summary>
        /// <param name="userSerNumber"></param>
        /// <returns></returns>
        public Tuple<List<ZhongTaiEntityCardsQueryResponse>, string> ZhongTaiGetEntityCardList(string userSerNumber)
        {
            // List form of ZhongTaiGetEntityCard, returning all rows of the first page.
            if (!string.IsNullOrEmpty(userSerNumber))
            {
                var req = new ListRequest<EntityCardRequest>();
                req.rows = 10;
                req.page = 1;
                req.paramRequest = new EntityCardRequest { cardCategoryId = 2, entityNo = userSerNumber };
                string url = AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/entityCard/queryEntityCardPage";
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipDetailListResponse<List<ZhongTaiEntityCardsQueryResponse>>>>(RequestApi(url, req));
                if (responseResult != null && responseResult.code == 0)
                {
                    if (responseResult.data.results != null && responseResult.data.results.Count > 0)
                    {
                        return Tuple.Create(responseResult.data.results, "成功");
                    }
                    else
                    {
                        return Tuple.Create((List<ZhongTaiEntityCardsQueryResponse>)null, "未找到对应购物卡");
                    }
                }
                return Tuple.Create((List<ZhongTaiEntityCardsQueryResponse>)null, responseResult?.msg ?? "购物卡查询异常");
            }
            return Tuple.Create((List<ZhongTaiEntityCardsQueryResponse>)null, "购物卡号为空");
        }


        /// <summary>
        /// 获取会员卡账户信息
        /// </summary>
        public ReturnModel<CardExVoResp> ZhongTaiGetCardExVo()
        {
            // Sends the literal string "{}" as reqData, so the envelope carries no card id here.
            ReturnModel<CardExVoResp> result = new ReturnModel<CardExVoResp>();
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<CardExVoResp>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/card/getCardExVoByCardId", "{}"));
            // Success needs code 0 and a data object. Anything else returns failure code "1152"
            // with the server message.
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (CardExVoResp)null);
            }
        }

        /// <summary>
        /// 查询会员详细信息
        /// 卡号传openId
        /// </summary>
        /// <returns></returns>
        public SsPrGetVipDetailZT ZhongTaiGetVipDetailByOpenId(string openId)
        {
            // Same output shape as ZhongTaiGetVipDetail, but looked up by openId, and
            // plusMemberFlag is also filled.
            SsPrGetVipDetailZT erpResponse = new SsPrGetVipDetailZT();
            erpResponse.ret = "0"; //未返回则失败
            // A blank openId fails without an API call, with points and balance set to "0".
            if (string.IsNullOrWhiteSpace(openId))
            {
                erpResponse.msg = "参数不能为空";
                erpResponse.card_jf = "0";
                erpResponse.card_amt = "0";
                return erpResponse;
            }

            ZhongTaiVipDetailResponse responseResult = null;

            //根据openId获取会员信息
            var vipOpenIdRequest = new { openId = openId };

            //用openId判断OpenId所属会员信息(成功的情况下data为一个列表其实只有一个)
            var response = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipDetailListResponse<List<ZhongTaiVipDetailResponse>>>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/member/queryMemberByOpenid", vipOpenIdRequest));
            // A null reply or a non-zero code leaves responseResult null and goes to the failure
            // branch.
            if (response?.code == 0)
            {
                if (response.data?.results!=null)
                {
                    // Only the first result is used. A code-0 reply with an empty list also ends
                    // in the failure branch.
                    responseResult = response.data?.results?.FirstOrDefault();
                }
            }

            // The failure message joins the top-level msg with data.message when a data object
            // exists.
            if (responseResult == null)
            {
                erpResponse.msg = "无法识别:" + response.msg+response?.data?.message;
                erpResponse.card_jf = "0";
                erpResponse.card_amt = "0";
                return erpResponse;
            }

            erpResponse.msg = "";
            erpResponse.ret = "1";
            erpResponse.card_no = responseResult.cardNo;
            erpResponse.card_name = responseResult.name;
            erpResponse.card_jf = responseResult.currentIntegralB.ToString();
            erpResponse.type_no = responseResult.erpCode;
            if (_productCode == "18" || _productCode == "32")//e10
            {
                erpResponse.type_no = responseResult.gradeId.ToString();
            }
            erpResponse.type_nam = responseResult.gradeName;
            erpResponse.tel_no = responseResult.tel;
            // Balance in cents to yuan, as in ZhongTaiGetVipDetail: 500 becomes "5.00".
            erpResponse.card_amt = (responseResult.rechargeBalance.GetValueOrDefault() * 0.01).ToString("#0.00");
            erpResponse.userId = responseResult.userId;
            erpResponse.discount = responseResult.discount == null ? "0" : responseResult.discount.Value.ToString();
            erpResponse.preferentialType = "";
            if (responseResult.preferentialType != null)
            {
                erpResponse.preferentialType = responseResult.preferentialType.Value.ToString();
            }
            // Added only in the openId path, and not set by ZhongTaiGetVipDetail.
            erpResponse.plusMemberFlag = responseResult.plusMemberFlag.ToString();
            return erpResponse;
        }



        /// <summary>
        /// 会员卡消费
        /// </summary>
        /// <param name="entityCardNo">实体卡号</param>
        /// <param name="money"></param>
        /// <param name="orderId"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">收银员</param>
        /// <returns></returns>
        public Tuple<bool, string> ZhongTaiVipPay(string entityCardNo, int money, string orderId, string storeCode, string clerkCode, int isUseintegrationMoney = 0, int memberPayMethod = 2, string password = "")
        {
            // Direct card payment in one step, with type 0. isUseintegrationMoney, memberPayMethod
            // and password keep their defaults unless the caller overrides them. money is an
            // integer amount, and in this class amounts are in cents.
            var req = new
            {
                entityCardNo = entityCardNo,
                isUseintegrationMoney = isUseintegrationMoney,
                sheetNo = orderId,
                money = money,
                memberPayMethod = memberPayMethod,
                password = password,
                storeCode = storeCode,
                clerkCode = clerkCode,
                type = 0
            };
            // Exceptions from RequestApi propagate. Only business failures come back as a false
            // tuple.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipPayResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/cashSelf/memberPay", req));
            // On success Item2 is the API's order id, which ZhongTaiOrderStatus can later query.
            // On failure Item2 is the server message.
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                string thirdId = responseResult.data.orderId;
                return Tuple.Create(true, thirdId);
            }
            else
            {
                return Tuple.Create(false, responseResult.msg);
            }
        }

        /// <summary>
        /// 会员卡消费订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>0:成功 1:失败 2:支付中</returns>
        public int ZhongTaiOrderStatus(string orderId)
        {
            // Polls the state of a card payment by the order id returned from ZhongTaiVipPay.
            var req = new
            {
                orderId = orderId
            };
            // payStatus is passed through as the API sends it.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<OrderStatusResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/payOrderStatus", req));
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return responseResult.data.payStatus;
            }
            else
            {
                // -1 stands for "no usable reply". It cannot be confused with the documented
                // statuses 0 to 2.
                return -1;
            }
        }

        /// <summary>
        /// 上传订单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Tuple<bool, string, UploadOrderRespose> ZhongTaiOrderUpload(PosTSalessRequest req, string zhongTaiOrderId, string memberId, string cashierNo)
        {
            // GetObj can throw when the order has no lines or an item is not found in the ERP
            // database. Those exceptions reach the caller before anything is sent.
            var reqModel = GetObj(req, zhongTaiOrderId, memberId, cashierNo);

            // Logs both the incoming request and the built request at Debug level, which makes it
            // possible to compare how amounts were converted.
            SysLogHelper.Debug(_sysLogChannel, "ZhongTaiOrderUpload,req:", "APP传入参数" + JsonHelper.ToJsonStr(req) + "——中台请求参数：" + JsonHelper.ToJsonStr(reqModel) + " ");

            // Sent to the self-cash upload endpoint with the signed envelope. The built request is
            // marked platformType "10".
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<UploadOrderRespose>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/order/erp/uploadSelfCashOrder", reqModel));
            // Codes 1 and below are passed back, with success true only for code 0, so code 1
            // returns false together with the server message and data. Larger codes or a null
            // reply are logged and reported as a generic failure.
            if (responseResult != null && responseResult.code <= 1)
            {
                return Tuple.Create(responseResult.code == 0, responseResult.msg, responseResult.data);
            }
            else
            {
                SysLogHelper.Error(_sysLogChannel, "ZhongTaiOrderUpload", "上传订单到中台失败" + JsonHelper.ToJsonStr(responseResult));
                return Tuple.Create(false, "请求失败", (UploadOrderRespose)null);
            }
        }


        /// <summary>
        /// Same upload flow as ZhongTaiOrderUpload, but the request comes from the CYRAVAN sales
        /// model and is built by GetObjCYRAVAN with platformType "11".
        /// </summary>
        public Tuple<bool, string, UploadOrderRespose> ZhongTaiOrderUploadCYRAVAN(MaPrInsertPosSaleReReq req, string zhongTaiOrderId, string memberId, string cashierNo)
        {
            // GetObjCYRAVAN throws when SalesDetail is empty or an item is missing, so nothing is
            // sent in those cases.
            var reqModel = GetObjCYRAVAN(req, zhongTaiOrderId, memberId, cashierNo);

            SysLogHelper.Debug(_sysLogChannel, "ZhongTaiOrderUploadCYRAVAN,req:", "APP传入参数" + JsonHelper.ToJsonStr(req) + "——中台请求参数：" + JsonHelper.ToJsonStr(reqModel) + " ");

            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<UploadOrderRespose>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/order/erp/uploadSelfCashOrder", reqModel));
            // The code handling is the same as ZhongTaiOrderUpload: 0 is success, 1 or below is
            // returned as failure with data, and anything else is logged.
            if (responseResult != null && responseResult.code <= 1)
            {
                return Tuple.Create(responseResult.code == 0, responseResult.msg, responseResult.data);
            }
            else
            {
                SysLogHelper.Error(_sysLogChannel, "ZhongTaiOrderUploadCYRAVAN", "上传订单到中台失败" + JsonHelper.ToJsonStr(responseResult));
                return Tuple.Create(false, "请求失败", (UploadOrderRespose)null);
            }
        }
        /// <summary>
        /// Convenience overload that unwraps the insert-sale model carried inside a cost-and-pay
        /// request.
        /// </summary>
        public Tuple<bool, string, UploadOrderRespose> ZhongTaiOrderUploadCYRAVAN(MaPrVipCostAndPayReq req, string zhongTaiOrderId, string memberId, string cashierNo)
        {
            return ZhongTaiOrderUploadCYRAVAN(req.MaPrInsertPosSaleModel, zhongTaiOrderId, memberId, cashierNo);
        }

        /// <summary>
        /// Builds the member pricing model for merchandise. It differs from ZhongTaiGetVipInfo in
        /// its defaults and in what SaleWay holds.
        /// </summary>
        public MerchandiseVipInfo ZhongTaiGetMerchandiseVipInfo(string userSerNumber)
        {
            var response = ZhongTaiGetVipInfoCore(userSerNumber);
            var responseResult = response.Item1;
            if (responseResult == null)
            {
                return null;
            }
            // Same yh_flag rule as ZhongTaiGetVipInfo: "1" only for preferential types 1 and 2.
            var yh_flag = responseResult.preferentialType != null && (responseResult.preferentialType.Value == 1 || responseResult.preferentialType.Value == 2) ? "1" : "0";
            // The rate defaults to 1.0, which means full price, unless a type-1 discount replaces
            // it.
            var vip_discount = 1.0m;
            var sale_way = "";//0是折扣、1是折让
            if (responseResult.preferentialType != null)
            {
                // Type 1 sets sale_way "0" and a rate only when discount is present. For example
                // 90 gives 0.90.
                if (responseResult.preferentialType.Value == 1)
                {
                    if (responseResult.discount != null)
                    {
                        vip_discount = Convert.ToDecimal(responseResult.discount.Value * 0.01);
                        sale_way = "0";
                    }
                }
                else if (responseResult.preferentialType.Value == 2)
                {
                    // For type 2, SaleWay receives the discount number itself as text, for example
                    // 5 gives "5", and VipDiscount stays 1.0.
                    if (responseResult.discount != null)
                    {
                        sale_way = responseResult.discount.Value.ToString();
                    }
                }
            }
            // CardType and VipCardTypeId both start as erpCode. VipPrice is always zero here.
            var result = new MerchandiseVipInfo
            {
                userId = responseResult.userId,
                CardType = responseResult.erpCode,
                SaleWay = sale_way, //0是折扣、1是折让
                VipCardTypeId = responseResult.erpCode,
                VipDiscount = vip_discount,
                VipPrice = decimal.Zero,
                YhFlag = yh_flag
            };
            // Codes "18" and "32" switch both card type fields to gradeId, keeping them equal.
            if (_productCode == "18" || _productCode == "32")//e10
            {
                result.CardType = responseResult.gradeId.ToString();
                result.VipCardTypeId = result.CardType;
            }
            return result;
        }

        /// <summary>
        /// 获取请求中台数据模型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        protected UploadOrderRequest GetObj(PosTSalessRequest req, string zhongTaiOrderId, string memberId, string cashierNo)
        {
            // Multiplier from yuan to cents. Every amount in the request is an integer number of
            // cents.
            var erpToCai = 100;
            // createTime is local time formatted as "yyyy-MM-dd HH:mm:ss". clerkCode is the
            // cashier number passed in.
            var orderRequestData = new UploadOrderRequest
            {
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                goodsDetails = new List<GoodsDetails>(),
                payLists = new List<PayDetail>(),
                clerkCode = cashierNo
            };
            // An order with no lines is rejected before any item lookup or request.
            if (req.salesdetail == null || req.salesdetail.Count() == 0)
            {
                throw new Exception("订单明细数据为空");
            }


            // Each sales line becomes one goods line. GetItemDetails runs one database query per
            // line and throws if the item is missing.
            for (int i = 0; i < req.salesdetail.Count(); i++)
            {
                var item = req.salesdetail[i];
                var itemDetail = GetItemDetails(item.item_no);
                var goodDetail = new GoodsDetails();
                //brandCode = [String] //品牌编号
                goodDetail.brandCode = itemDetail.brandCode;
                goodDetail.goodsCode = item.item_no; //商品编码
                //goodsId = [long] //老商品id
                if (_productCode == "2" || _productCode == "27" || _productCode == "22")//海鼎、海鼎龙和雪豹
                {
                    // goodsId is filled only for product codes "2", "27" and "22", whose item SQL
                    // returns a numeric item id. Convert.ToInt32 throws if that id is not numeric.
                    goodDetail.goodsId = Convert.ToInt32(itemDetail.item_id);
                }
                else//e10
                {
                    goodDetail.goodsId = 0;
                }
                goodDetail.goodsName = itemDetail.item_name; //商品名称
                                                             //price = [int] //商品原价 单位：分
                goodDetail.price = Convert.ToInt32((item.source_price * erpToCai)); //接单价*100，抹去角之内的钱
                // Quantity falls back to 0 when sale_qty is null. On the next lines salePrice is
                // sale_price in cents minus coupon and deduct amounts spread per unit. For example
                // sale 10.00 × 3 with coupon 2 and deduct 1 gives 1000 − (3 × 100 / 3) = 900.
                goodDetail.quantity = item.sale_qty ?? 0; //购买数量
                goodDetail.upc = item.item_subno; //编码
                                                  //couponDeductionMoney = [Int32] //优惠券抵扣金额
                goodDetail.couponDeductionMoney = Convert.ToInt32((item.couponDeductionMoneyDouble * erpToCai));
                //salePrice = [Int32] //销售单价金额 单价减去优惠券和优惠金额分摊到单件的部分
                goodDetail.salePrice = Convert.ToInt32((item.sale_price * erpToCai))
                    - Convert.ToInt32(((item.couponDeductionMoneyDouble ?? 0) + (item.deduct_amt ?? 0)) * 100 / item.sale_qty);
                //discount = 0m //单品减少的金额
                goodDetail.discount = 0;
                // Flag "BB", or no flag with a changed price, records the price cut as a line
                // discount. For example source 12.50, sale 10.00, quantity 2 gives 2.50 × 100 × 2
                // = 500.
                if (item.spec_flag == "BB" || (string.IsNullOrEmpty(item.spec_flag) && item.sale_price != item.source_price))
                {
                    goodDetail.discount = Convert.ToInt32((item.source_price - item.sale_price) * erpToCai * item.sale_qty);
                }
                //goodTypeId = [String] //类别编号
                goodDetail.goodTypeId = item.item_clsno; //类别编号
                                                         //integration = [int] //会员积分
                goodDetail.integration = 0;
                //isCalScore = [int] //是否计算积分  0为否；1为是； 普通积分商品为1其他都为0
                goodDetail.isCalScore = 0;
                //integral = [Decimal] //积分单价
                if (item.spec_jf > 0)
                {
                    // Lines with spec_jf above zero are marked for score calculation and carry
                    // spec_jf as the points price. Every other line gets integral 0.
                    goodDetail.isCalScore = 1;
                    goodDetail.integral = (decimal)item.spec_jf;
                }
                else
                {
                    goodDetail.integral = 0;
                }
                //payMoney = [int] //分摊后实付金额 单位：分
                goodDetail.payMoney = Convert.ToInt32((item.sale_price * item.sale_qty - (item.couponDeductionMoneyDouble ?? 0) - (item.deduct_amt ?? 0)) * erpToCai); //实付金额，券消掉部分已消
                                                                                                                                      //如果不存在核销优惠券，如果存在优惠金额（share、sale_agio计算出来）
                if ((item.couponDeductionMoneyDouble ?? 0) == 0 && (item.deduct_amt ?? 0) == 0)
                {
                    // The line above sets payMoney to sale_price × qty − coupon − deduct, in
                    // cents, for example (10 × 2 − 2) × 100 = 1800. With neither coupon nor
                    // deduct, sale_amt × 100 is used instead.
                    goodDetail.payMoney = Convert.ToInt32(item.sale_amt * erpToCai);
                }
                //specDeductionMoney = [int]//商品特价折扣后的金额
                //scatType = [string] //散件标志 J节日一口价 Z指定商品 N普通商品
                goodDetail.scatType = itemDetail.sx_flag;
                // Flags other than empty and "BB" put the price cut into specDeductionMoney
                // instead of discount. The next line marks those lines, except flag "0", as
                // special products.
                goodDetail.specDeductionMoney = (!string.IsNullOrWhiteSpace(item.spec_flag) && item.spec_flag != "BB" ? Convert.ToInt32((item.source_price - item.sale_price) * erpToCai * item.sale_qty) : 0); //商品特价折扣后的金额
                                                                                                                                                                                                     //isSpecProduct = [int] //是否为特价商品
                goodDetail.isSpecProduct = (item.spec_flag == "0" || string.IsNullOrEmpty(item.spec_flag) ? 0 : 1);


                orderRequestData.goodsDetails.Add(goodDetail);
            }
            //money = [int] //应付总额
            orderRequestData.money = Convert.ToInt32(orderRequestData.goodsDetails.Sum(x =>
            {
                decimal? temp = (decimal)x.price* x.quantity - x.discount;
                return temp;
            } ));

            // Coupon trade numbers are gathered here, and reducecashOut keeps a "T" amount in
            // cents for the totals below.
            string couponId = "";
            int reducecashOut = 0;
            // Each payment row except coupons becomes one pay line. salespaydetail is enumerated
            // without a null check.
            foreach (var pay in req.salespaydetail)
            {
                // "U" rows are not sent as payments. Their trade numbers go into couponIds, for
                // example "11,12," trimmed to "11,12".
                if (pay.pay_way == "U")
                {
                    couponId += pay.trade_no + ",";
                    continue;
                }
                PayDetail payDetail = new PayDetail();
                // Converts the payment to cents, so 80.00 becomes 8000.
                payDetail.payMoney = Convert.ToInt32(pay.pay_amt * erpToCai);
                payDetail.erpPayTypeCode = pay.pay_way;
                // With no PayFlag the ERP pay way picks the API pay type. Unknown ways fall to
                // type 1 in the default case.
                if (string.IsNullOrEmpty(req.PayFlag))
                {
                    switch (pay.pay_way)
                    {
                        case "X1":
                        case "XF":
                            payDetail.payType = 2;
                            payDetail.erpPayName = "支付宝";
                            break;
                        case "XW":
                        case "XC":
                        case "X2":
                            payDetail.payType = 1;
                            payDetail.erpPayName = "微信";
                            break;
                        case "XO":
                            payDetail.payType = 4;//银联
                            payDetail.erpPayName = "银联";
                            break;
                        case "A":
                            payDetail.payType = 5;//现金
                            payDetail.erpPayName = "现金";
                            break;
                        case "T":
                            payDetail.payType = 0;
                            payDetail.erpPayName = "减现";
                            break;
                        default:
                            payDetail.payType = 1;
                            payDetail.erpPayName = "微信";
                            break;
                    }
                }
                else
                {
                    // With PayFlag set, every row is sent as stored-value type 3, except "T". A
                    // "T" row becomes type 0 and its cents are kept in reducecashOut; with several
                    // "T" rows the last one's amount is the one kept.
                    payDetail.payType = 3;
                    payDetail.erpPayName = "储值支付";
                    if (pay.pay_way == "T")
                    {
                        payDetail.payType = 0;
                        payDetail.erpPayName = "减现";
                        reducecashOut = payDetail.payMoney;
                    }
                }
                // Every pay line points back to the ERP sheet number and to the ZhongTai order id
                // passed in.
                payDetail.orderId = req.salesmaster.sheet_no;
                payDetail.thirdOrderId = zhongTaiOrderId;
                orderRequestData.payLists.Add(payDetail);
            }
            // Store code and sheet number come from salesmaster, which is read without a null
            // check.
            orderRequestData.storeCode = req.salesmaster.branch_no;
            orderRequestData.thirdOrderId = req.salesmaster.sheet_no;
            orderRequestData.orderId = zhongTaiOrderId;
            orderRequestData.couponDeductionMoney = orderRequestData.goodsDetails.Sum(u => u.couponDeductionMoney); //优惠券抵扣总额
            // The "T" amount is taken out of the paid total and added to the discount total. For
            // example stored value 8000 plus "T" 500 gives payMoney 8000 and
            // discountDeductionMoney = line discounts + 500.
            orderRequestData.payMoney = orderRequestData.payLists.Sum(u => u.payMoney) - reducecashOut; //订单支付总额 扣除减现
            orderRequestData.couponIds = couponId.TrimEnd(','); //优惠券号，如果多个逗号隔开
            // discount is nullable, and .Value is read for every line. GetObj sets it on all of
            // them, starting at 0.
            orderRequestData.discountDeductionMoney = orderRequestData.goodsDetails.Sum(x => x.discount.Value) + reducecashOut; //单品减少的折扣金额
            orderRequestData.integration = orderRequestData.goodsDetails.Sum(x => x.integration);
            // Integration stays off and red deduction is always 0 in this builder, while
            // integration is summed from lines that all carry 0.
            orderRequestData.isCalcIntegration = 0; //订单用积分抵扣金额  1 已使用优惠券 0 未使用优惠券
            orderRequestData.memberId = memberId;
            orderRequestData.redDeductionMoney = 0;
            //platformType = [int] //平台类型 10表示代表自由门店平台 11表示商盟(PDA)
            orderRequestData.platformType = "10";
            // The next line marks the order with platformType "10", which GetObjCYRAVAN sets to
            // "11".
            return orderRequestData;
        }


        /// <summary>
        /// Builds the upload request from the CYRAVAN sales model. A whole-order allowance is
        /// spread across the lines, change paid as cash is netted out of cash payments, and coupon
        /// rows become couponIds.
        /// </summary>
        protected UploadOrderRequest GetObjCYRAVAN(MaPrInsertPosSaleReReq req, string zhongTaiOrderId, string memberId, string cashierNo)
        {
            // Yuan to cents, as in GetObj.
            var erpToCai = 100;
            var orderRequestData = new UploadOrderRequest
            {
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                goodsDetails = new List<GoodsDetails>(),
                payLists = new List<PayDetail>(),
                clerkCode = cashierNo
            };

            // The first payment whose PayName contains "整单折让" is taken as the whole-order
            // allowance. Lines share it only when this amount is positive.
            var saleMasterPayAmt = req.SalesPayDetail?.Where(x => x.PayName?.Contains("整单折让") == true)?.FirstOrDefault()?.PayAmt;

            // Running total of the allowance already given to earlier lines. The last line takes
            // whatever is left, so the shares add up to the allowance.
            decimal cout = 0;
            // The null-conditional checks reject a null request and an empty detail list before
            // anything is looked up.
            if (req?.SalesDetail == null || req?.SalesDetail?.Count() == 0)
            {
                throw new Exception("订单明细数据为空");
            }
            // One goods line per sales line. The index matters because GetShareAmount treats the
            // final line differently.
            for (int i = 0; i < req.SalesDetail.Count(); i++)
            {
                var item = req.SalesDetail[i];
                // Throws when the item code matches nothing in the ERP database.
                var itemDetail = GetItemDetails(item.ItemNo);
                var goodDetail = new GoodsDetails();
                goodDetail.brandCode = itemDetail.brandCode;
                goodDetail.goodsCode = item.ItemNo; //商品编码
                //goodsId = [long] //老商品id
                if (_productCode == "2" || _productCode == "27" || _productCode == "22")//海鼎、海鼎龙和雪豹
                {
                    // goodsId is filled from the looked-up item only for product codes "2", "27"
                    // and "22".
                    goodDetail.goodsId = Convert.ToInt32(itemDetail.item_id);
                }
                else//e10
                {
                    goodDetail.goodsId = 0;
                }
                goodDetail.goodsName = itemDetail.item_name; //商品名称
                //price = [int] //商品原价 单位：分
                goodDetail.price = Convert.ToInt32(item.SourcePrice * erpToCai); //接单价*100，抹去角之内的钱
                goodDetail.quantity = item.SaleQty; //购买数量
                // On the next lines couponDeductionMoney is the line coupon in cents and salePrice
                // is sale price in cents minus that coupon per unit. For example 10.00 × 2 with
                // coupon 3.00 gives 1000 − 150 = 850.
                goodDetail.upc = item.ItemSubno; //编码
                                                 //couponDeductionMoney = [Int32] //优惠券抵扣金额
                goodDetail.couponDeductionMoney = Convert.ToInt32(item.couponDeductionMoneyDouble * erpToCai);
                //salePrice = [Int32] //销售单价金额 将单价的角之内的钱抹零再加上优惠劵核销的单价
                goodDetail.salePrice = Convert.ToInt32(item.SalePrice * erpToCai) - Convert.ToInt32((decimal)goodDetail.couponDeductionMoney / item.SaleQty);
                //discount = 0m //单品减少的金额
                goodDetail.discount = 0;
                // Same discount rule as GetObj: flag "BB", or no flag with a changed price,
                // records (source − sale) × 100 × quantity.
                if (item.SpecFlag == "BB" || (string.IsNullOrEmpty(item.SpecFlag) && item.SalePrice != item.SourcePrice))
                {
                    goodDetail.discount = Convert.ToInt32((item.SourcePrice - item.SalePrice) * erpToCai * item.SaleQty);
                }
                //goodTypeId = [String] //类别编号
                goodDetail.goodTypeId = item.ItemClsno; //类别编号
                                                        //integration = [int] //会员积分
                goodDetail.integration = 0;
                //isCalScore = [int] //是否计算积分  0为否；1为是； 普通积分商品为1其他都为0
                goodDetail.isCalScore = 0;
                // Net paid amount in cents after the line coupon. For example (10 × 2 − 3) × 100 =
                // 1700.
                goodDetail.payMoney = Convert.ToInt32((item.SalePrice * item.SaleQty - item.couponDeductionMoneyDouble) * erpToCai);
                // Without a coupon, SaleAmt × 100 is used instead.
                if (item.couponDeductionMoneyDouble == 0)
                {
                    goodDetail.payMoney = Convert.ToInt32(item.SaleAmt * erpToCai);
                }
                //scatType = [string] //散件标志 J节日一口价 Z指定商品 N普通商品
                goodDetail.scatType = itemDetail.sx_flag;
                // Special flags other than "BB" report the price cut here instead of as a
                // discount.
                goodDetail.specDeductionMoney = !string.IsNullOrWhiteSpace(item.SpecFlag) && item.SpecFlag != "BB" ? Convert.ToInt32((item.SourcePrice - item.SalePrice) * erpToCai * item.SaleQty) : 0; //商品特价折扣后的金额

                // Spreading runs only when the order amount is positive and a positive allowance
                // row was found. Otherwise salePrice and payMoney keep the values above.
                if (req.SalesMaster != null && req.SalesMaster.SaleAmt > 0 && saleMasterPayAmt > 0)
                {
                    // The base is the order sale amount plus the allowance; the addition is done
                    // before the `??` fallback. For example SaleAmt 90 with an allowance of 10
                    // gives 100.
                    var total = req.SalesMaster.SaleAmt + saleMasterPayAmt ?? 0;
                    // Each line gets allowance × line amount / base, and the last line gets the
                    // remainder. With base 100 and allowance 10, a 40.00 line gets 4 and a final
                    // line gets 10 − 4 = 6.
                    var singTotal = GetShareAmount(total, saleMasterPayAmt ?? 0, item.SalePrice * item.SaleQty, i + 1 == req.SalesDetail.Count(), cout);
                    cout += singTotal;
                    // The share per unit comes off salePrice in cents. For example a 4.00 share
                    // over 2 units removes 200.
                    goodDetail.salePrice -= Convert.ToInt32(singTotal / item.SaleQty * erpToCai);
                    // payMoney is recomputed from the gross line amount minus the share, replacing
                    // the coupon-based value above. For example (40 − 4) × 100 = 3600.
                    goodDetail.payMoney = Convert.ToInt32((item.SalePrice * item.SaleQty - singTotal) * erpToCai);
                }
                //isSpecProduct = [int] //是否为特价商品
                goodDetail.isSpecProduct = goodDetail.salePrice < goodDetail.price ? 1 : 0;


                // isSpecProduct, set just above, is 1 whenever the final salePrice is below price,
                // so coupons and shares also mark a line special.
                orderRequestData.goodsDetails.Add(goodDetail);
            }
            //money = [int] //应付总额
            orderRequestData.money = Convert.ToInt32(orderRequestData.goodsDetails.Sum(x => x.price * x.quantity));


            // Below, the order total is Σ price × quantity with no discount taken off, unlike
            // GetObj, and coupon trade numbers are gathered for couponIds.
            string couponId = "";
            // The first row whose SellWay is "D" and whose PayName contains "现金支付" gives the cash
            // amount to net against positive cash payments.
            decimal curReduceTemp = req.SalesPayDetail?.Where(item => item.SellWay == "D" && item.PayName?.Contains("现金支付") == true)?.FirstOrDefault()?.PayAmt ?? 0;
            // Each payment row is classified by PayName. The first match wins among coupon, "D"
            // cash, member card, rounding, allowance, cash and others.
            foreach (var pay in req.SalesPayDetail)
            {
                // Coupon rows only add their trade number, for example "11,12," trimmed later to
                // "11,12", and create no pay line.
                if ((pay.PayName?.Contains("优惠券") == true))
                {
                    couponId += pay.TradeNo + ",";
                    continue;
                }
                // The "D" cash rows themselves are dropped. Their amount only reduces the positive
                // cash rows below.
                if (pay.SellWay == "D" && (pay.PayName?.Contains("现金支付") == true))
                {
                    continue;
                }
                PayDetail payDetail = new PayDetail();
                // Converts the payment to cents, for example 45.50 becomes 4550. The cash branch
                // may overwrite it.
                payDetail.payMoney = Convert.ToInt32(pay.PayAmt * erpToCai);
                payDetail.erpPayTypeCode = pay.PayWay;
                // Member-card rows are sent as stored-value type 3.
                if (pay.PayName?.Contains("会员卡") == true)//实际是3储值支付
                {
                    payDetail.payType = 3;
                    payDetail.erpPayName = "储值支付";
                }
                else if (pay.PayName?.Contains("自动抹零") == true)//：负数
                {
                    payDetail.payType = 0;
                    payDetail.erpPayName = "减现";
                }
                else if (pay.PayName?.Contains("整单折让") == true)//：负数
                {
                    payDetail.payType = 0;
                    payDetail.erpPayName = pay.PayName;
                }
                else if (pay.PayName?.Contains("现金支付") == true)//：正数
                {
                    // A cash row smaller than the remaining "D" amount is absorbed whole and
                    // skipped, and the remainder carries on. Otherwise the row is reduced by the
                    // remainder. For example "D" 5 against cash 50 sends 4500.
                    if (curReduceTemp > pay.PayAmt)
                    {
                        curReduceTemp = curReduceTemp - pay.PayAmt;
                        continue;
                    }
                    else
                    {
                        payDetail.payMoney = Convert.ToInt32(((pay.PayAmt - curReduceTemp)) * erpToCai);
                        payDetail.payType = 5;
                        payDetail.erpPayName = "现金";
                    }
                }
                else if (pay.PayName?.Contains("享钱支付") == true)
                {
                    // The pay way is matched as a substring of ",X1,XF,", so "X1" or "XF" map to
                    // type 2 and "XO" maps to type 4. Any other way becomes type 1.
                    if (",X1,XF,".Contains(pay.PayWay))
                    {
                        payDetail.payType = 2;
                        payDetail.erpPayName = "支付宝";
                    }
                    else if (",XO,".Contains(pay.PayWay))
                    {
                        payDetail.payType = 4;//银联
                        payDetail.erpPayName = "银联";
                    }
                    else
                    {
                        payDetail.payType = 1;
                        payDetail.erpPayName = "微信";
                    }
                }
                else
                {

                    // Rows not caught by a named branch use the same pay-way mapping as the branch
                    // above.
                    if (",X1,XF,".Contains(pay.PayWay))
                    {
                        payDetail.payType = 2;
                        payDetail.erpPayName = "支付宝";
                    }
                    else if (",XO,".Contains(pay.PayWay))
                    {
                        payDetail.payType = 4;//银联
                        payDetail.erpPayName = "银联";
                    }
                    else
                    {
                        payDetail.payType = 1;
                        payDetail.erpPayName = "微信";
                    }
                }
                // SalesMaster is read without a null check here, even though the allowance check
                // above allows it to be null.
                payDetail.orderId = req.SalesMaster.SheetNo;
                payDetail.thirdOrderId = zhongTaiOrderId;
                orderRequestData.payLists.Add(payDetail);
            }
            orderRequestData.storeCode = req.SalesMaster.BranchNo;
            orderRequestData.thirdOrderId = req.SalesMaster.SheetNo;
            orderRequestData.orderId = zhongTaiOrderId;
            orderRequestData.couponDeductionMoney = orderRequestData.goodsDetails.Sum(u => u.couponDeductionMoney); //优惠券抵扣总额
            // The paid total is the plain sum of the pay lines. Allowance and rounding rows are
            // included as their own pay lines, not subtracted the way GetObj subtracts "T".
            orderRequestData.payMoney = orderRequestData.payLists.Sum(u => u.payMoney); //订单支付总额
            orderRequestData.couponIds = couponId.TrimEnd(','); //优惠券号，如果多个逗号隔开
            orderRequestData.discountDeductionMoney = orderRequestData.goodsDetails.Sum(x => x.discount.Value); //单品减少的折扣金额
            orderRequestData.integration = orderRequestData.goodsDetails.Sum(x => x.integration);
            orderRequestData.isCalcIntegration = 0; //订单用积分抵扣金额  1 已使用优惠券 0 未使用优惠券
            orderRequestData.memberId = memberId;
            orderRequestData.redDeductionMoney = 0;
            //platformType = [int] //平台类型 10表示代表自由门店平台 11表示商盟(PDA)
            orderRequestData.platformType = "11";
            // The next line marks the order with platformType "11", where GetObj sets "10".
            return orderRequestData;
        }


        protected decimal GetShareAmount(decimal payAmount, decimal deductAmount, decimal ItemPayAmount, bool islast, decimal reducecashtemp)
        {
            if (islast)
            {
                return deductAmount - reducecashtemp;
            }
            else
            {
                // Decimal division. A zero payAmount would throw, and GetObjCYRAVAN calls this
                // only when both the sale amount and the deduction are positive.
                return deductAmount * (ItemPayAmount / payAmount);
            }
        }


        /// <summary>
        /// 优惠券核销(status为0)
        /// </summary>
        /// <param name="thirdOrderId"></param>
        /// <param name="userId">会员id</param>
        /// <param name="coupons"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">营业员编号</param>
        /// <returns></returns>
        public Tuple<bool, ConsumeCouponResponse, string> ZhongTaiCancelPreConsumeCoupon(string thirdOrderId, string userId, List<ZTCoupon> coupons, string storeCode, string clerkCode)
        {
            // Status 0 together with a zero pre-split amount. The core sends the same endpoint
            // with different flags.
            return ZhongTaiConsumeCouponCore(0, thirdOrderId, userId, coupons, storeCode, clerkCode, 0);
        }

        /// <summary>
        /// 确认核销优惠券
        /// </summary>
        /// <param name="thirdOrderId"></param>
        /// <param name="userId">会员id</param>
        /// <param name="coupons"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">营业员编号</param>
        /// <param name="orderPayMoney">分摊前总金额 （因为要分摊 所以这里传最初那个总金额）</param>
        /// <returns></returns>
        public Tuple<bool, ConsumeCouponResponse, string> ZhongTaiConfirmConsumeCoupon(string thirdOrderId, string userId, List<ZTCoupon> coupons, string storeCode, string clerkCode, int orderPayMoney)
        {
            // Status 1 with the amount before splitting, which the API uses to spread the coupons
            // over the goods.
            return ZhongTaiConsumeCouponCore(1, thirdOrderId, userId, coupons, storeCode, clerkCode, orderPayMoney);
        }

        /// <summary>
        /// Shared coupon call. Every failure path returns a false tuple instead of throwing: the
        /// userId check, a non-zero code, an exception and a null reply.
        /// </summary>
        private Tuple<bool, ConsumeCouponResponse, string> ZhongTaiConsumeCouponCore(int status, string thirdOrderId, string userId, List<ZTCoupon> coupons, string storeCode, string clerkCode, int orderPayMoney)
        {
            // A blank or "0" user id is rejected without a request, because the coupon call is per
            // member.
            if (string.IsNullOrWhiteSpace(userId) || userId == "0")
            {
                return Tuple.Create(false, (ConsumeCouponResponse)null, "请求参数缺少userId");
            }

            try
            {
                // RequestApi exceptions are caught below, so transport errors become the generic
                // failure tuple.
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<ConsumeCouponResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/cashSelf/afterConsumeCoupon", new
                {
                    status = status, //0为预存锁定，1表示确认核销
                    thirdOrderId = thirdOrderId,
                    userId = userId, //询指会员id
                    coupon = coupons,
                    clerkCode = clerkCode, //营业员编号
                    storeCode = storeCode,
                    cashOnretailAmount = orderPayMoney, //分摊前总金额 （因为要分摊 所以这里传最初那个总金额）
                }));
                if (responseResult != null)
                {
                    // Only code 0 counts as success. The data object is passed back on failure
                    // too, so callers can inspect a partial reply.
                    if (responseResult.code == 0)
                    {
                        return Tuple.Create(true, responseResult.data, "");
                    }
                    else
                    {
                        // The log line carries the order, the user and the coupon list for tracing
                        // the failed status change.
                        SysLogHelper.Error(_sysLogChannel, "ZhongTaiConsumeCouponCore 异常:", $"status:{status},thirdOrderId:{thirdOrderId},userId:{userId},coupons:{JsonHelper.ToJsonStr(coupons)},中台返回异常信息：{responseResult.msg}");
                        return Tuple.Create(false, responseResult.data, responseResult.msg);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "ZhongTaiConsumeCouponCore 核销卡券异常:", $"status:{status},thirdOrderId:{thirdOrderId},userId:{userId},coupons:{JsonHelper.ToJsonStr(coupons)},异常信息：{ex.Message}");
            }
            // Reached after an exception or a null reply.
            return Tuple.Create(false, (ConsumeCouponResponse)null, "请求中台核销数据失败！");
        }


        /// <summary>
        /// 查询可用优惠券列表(对应接口PreConsumeCoupon)
        /// </summary>
        /// <param name="userId">会员id</param>
        /// <param name="goodsItems"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">营业员编号</param>
        /// <returns></returns>
        public Tuple<bool, ConsumeCouponResponse, string> PreConsumeCoupon(string userId, List<GoodsItemRequest> goodsItems, string storeCode, string clerkCode)
        {
            // Asks the API to price the cart with the member's coupons. The reply is then checked
            // and its cent totals are converted to yuan for the caller.
            try
            {
                // goodsItems is sent as the cart, and its count is compared with the reply below.
                var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<ConsumeCouponResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/cashSelf/preConsumeCoupon", new
                {
                    clerkCode = clerkCode, //营业员编号
                    storeCode = storeCode,
                    userId = userId, //询指会员id
                    goodsItems = goodsItems //购物车信息，主要是商品信息
                }));
                if (responseResult != null)
                {
                    if (responseResult.code == 0)
                    {
                        // A code-0 reply with no coupon list falls through to the failure tuple
                        // with the server message.
                        if (responseResult.data?.coupon != null)
                        {
                            // The reply must return exactly one goods line per cart line.
                            // Otherwise the split cannot be matched to the cart, and the call
                            // returns false with the data attached.
                            if (responseResult.data.goodsDetails?.Count == goodsItems.Count)
                            {
                                //优惠券优惠金额 之和 分摊金额
                                var couponDeductionMoney = responseResult.data.goodsDetails.Sum(u => u.couponDeductionMoney.Value);//到时需要除以100
                                // The line above sums every line's coupon deduction in cents. It
                                // is converted to yuan rounded away from zero to 2 places, for
                                // example 1200 becomes 12.00.
                                responseResult.data.goodsReduceAmount = Math.Round(Convert.ToDecimal((couponDeductionMoney * 0.01)), 2, MidpointRounding.AwayFromZero);

                                // Gross cart total in cents from the returned unit sale prices ×
                                // quantities.
                                var totalCouponAmountInfo = responseResult.data.goodsDetails.Sum(u => u.salePrice.Value * u.quantity);
                                // The next line takes the coupon total off the gross and converts
                                // to yuan. With the existing example, 10499 − 1200 = 9299 cents
                                // becomes 92.99.
                                var totalCouponAmount = couponDeductionMoney;
                                //总金额-优惠券折扣=需支付金额
                                //10499-1200=9299
                                responseResult.data.totalAmount = Convert.ToDecimal((((totalCouponAmountInfo - totalCouponAmount) * 0.01m)));

                                return Tuple.Create(true, responseResult.data, "");
                            }
                            return Tuple.Create(false, responseResult.data, "预核销返回商品数据数量有误！");
                        }
                    }
                    // Covers a non-zero code and a missing coupon list. Item2 may still hold the
                    // partial data.
                    return Tuple.Create(false, responseResult.data, responseResult.msg);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "查询卡券异常:", $"异常信息：{ex.Message}");
            }
            // Reached after an exception, which is logged above, or when the reply did not
            // deserialize.
            return Tuple.Create(false, (ConsumeCouponResponse)null, "请求中台预核销数据失败！");
        }


        /// <summary>
        /// 优惠券支付核销(末尾付款，小票打印前)
        /// </summary>
        /// <param name="SalesPayDetail"></param>
        /// <param name="saleMaster"></param>
        public void ZhongTaiConsumeCouponCYRAVAN(List<MaTPayssDetailReq> SalesPayDetail, MaTSalessMasterReq saleMaster)
        {
            // Does nothing unless a payment row's PayName contains "优惠券". Otherwise it confirms
            // those coupons against the order.
            if (SalesPayDetail.Any(u => (u.PayName?.Contains("优惠券")) == true))
            {
                //调用中台核销代码
                //分单才走核销接口数据（分单中第二条写单请求数据内包含核销信息才行）
                var salesMasterAmt = Convert.ToInt32(saleMaster.SaleAmt * 100);//销售金额元，转分
                // The line above turns the sale amount into cents, for example 50.00 becomes 5000.
                // Each coupon row reduces it below, so the confirm call receives what is left
                // after the coupons.
                List<ZTCoupon> ztCoupons = new List<ZTCoupon>();
                // ToList snapshots the coupon rows, so the list that is enumerated is fixed before
                // the loop starts.
                foreach (var pay in SalesPayDetail.Where(u => (u.PayName?.Contains("优惠券")) == true).ToList())
                {
                    // Coupons are subtracted in order, for example 5000 − 1000 = 4000.
                    salesMasterAmt -= Convert.ToInt32(pay.PayAmt * 100);
                    // The remainder is clamped at 0, so coupons worth more than the sale send 0,
                    // not a negative amount.
                    if (salesMasterAmt < 0)
                    {
                        salesMasterAmt = 0;
                    }
                    // The trade number has to be a numeric string, because Convert.ToInt32 throws
                    // on anything else and the exception leaves this method.
                    ztCoupons.Add(new ZTCoupon() { couponId = Convert.ToInt32((pay.TradeNo)) });//卡券编号
                }
                // Confirms with status 1 using the sheet number, member id, branch and cashier
                // from the sale master.
                var ztConfirmConsumeCouponResult = ZhongTaiConfirmConsumeCoupon(saleMaster.SheetNo, saleMaster.userId, ztCoupons, saleMaster.BranchNo, saleMaster.CashierNo, salesMasterAmt);

                // Only success is logged. A failed confirm is logged by the core and otherwise
                // ignored here.
                if (ztConfirmConsumeCouponResult.Item1)
                {
                    // Logs the first confirmed coupon id when the reply has one.
                    var isuseCouponId = ztConfirmConsumeCouponResult.Item2.coupon?.FirstOrDefault()?.couponId;
                    SysLogHelper.Debug(_sysLogChannel, "CYRAVAN:第二次写单请求:", $" 核销优惠券成功，核销券号{isuseCouponId}");
                }
            }
        }


        /// <summary>
        /// 会员卡预支付
        /// </summary>
        /// <param name="entityCardNo">实体卡号</param>
        /// <param name="userId">会员ID</param>
        /// <param name="money"></param>
        /// <param name="orderId"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">收银员</param>
        /// <param name="payIndex">支付序号，比如订单号是1，里面第一次支付请求就是01，第二次支付请求就是02，退款同理</param>
        /// <returns></returns>
        public Tuple<bool, string> ZhongTaiVipPrePay(string entityCardNo, string userId, int money, string orderId, string storeCode, string clerkCode, string payIndex, int isUseintegrationMoney = 0, int memberPayMethod = 2, string password = "")
        {
            //预支付取值和最终请求取值不一样，这里是转化一次，转申请退款不需要转化这个
            var req = new
            {
                entityCardNo = entityCardNo,
                thirdOrderId = orderId,
                orderId = orderId + payIndex,
                thirdSheetNo = orderId + payIndex,
                isUseIntegrationMoney = isUseintegrationMoney,
                money = money,
                source = 0,
                cardType = 1,
                thirdUserId = userId,
                clerkCode = clerkCode,
                isPreMoney = 1,//是否是预支付 0否 1是
                memberPayMethod = memberPayMethod,
                payAmount = 0,
                password = password, //密码，用户免密功能待定当前默认传空
                storeCode = storeCode,
            };
            // Reserves money on the member card with isPreMoney 1. thirdOrderId keeps the plain
            // order id while orderId and thirdSheetNo append payIndex, for example "S100" and "01"
            // give "S10001", so each attempt is unique.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipPrePayResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/memberNewRePay", req));
            // Success returns platOrderId, which ZhongTaiVipPrePaySubmit and the pre-pay query
            // take as their id.
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return Tuple.Create(true, responseResult.data.platOrderId);
            }
            else
            {
                // The failure message comes from the server reply.
                return Tuple.Create(false, responseResult.msg);
            }
        }

        /// <summary>
        /// 营销卡预支付
        /// </summary>
        /// <param name="entityCardNo">实体卡号</param>
        /// <param name="userId">会员ID</param>
        /// <param name="money"></param>
        /// <param name="orderId"></param>
        /// <param name="storeCode">门店编码</param>
        /// <param name="clerkCode">收银员</param>
        /// <param name="payIndex">支付序号，比如订单号是1，里面第一次支付请求就是01，第二次支付请求就是02，退款同理</param>
        /// <returns></returns>
        public Tuple<bool, string> ZhongTaiEntityShopCardPrePay(string entityCardNo, string userId, int money, string orderId, string storeCode, string clerkCode, string payIndex)
        {
            //预支付取值和最终请求取值不一样，这里是转化一次，转申请退款不需要转化这个
            var req = new
            {
                entityCardNo,
                thirdOrderId = orderId,
                orderId = orderId + payIndex,
                thirdSheetNo = orderId + payIndex,
                isUseIntegrationMoney = 0,
                money,
                thirdUserId = userId,
                cardType = 2,
                userId,
                clerkCode,
                isPreMoney = 1,//是否是预支付 0否 1是
                memberPayMethod = 2,
                payAmount = 0,
                storeCode,
            };
            // Same pre-payment endpoint as the member card, but cardType 2 with integration off
            // and memberPayMethod fixed at 2. The user id is sent both as userId and as
            // thirdUserId.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipPrePayResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/memberNewRePay", req));
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return Tuple.Create(true, responseResult.data.platOrderId);
            }
            else
            {
                return Tuple.Create(false, responseResult.msg);
            }
        }


        /// <summary>
        /// 会员卡支付确认付款
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public Tuple<bool, string> ZhongTaiVipPrePaySubmit(string orderId)
        {
            // Confirms a pre-payment. The platOrderId from the pre-pay call is expected here.
            var req = new
            {
                platOrderId = orderId,
            };
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipPrePaySubmitResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/memberNewPayment", req));
            // Success needs code 0 and a data object, and returns an empty message.
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return Tuple.Create(true, "");
            }
            else
            {
                return Tuple.Create(false, responseResult.msg);
            }
        }

        /// <summary>
        /// 会员预支付订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>0:成功 1:失败 2:支付中</returns>
        private Tuple<int, string> ZhongTaiVipPrePayQuery(string orderId)
        {
            // Returns the raw business code and message of the pre-pay order query. The caller
            // interprets the code.
            var req = new
            {
                platOrderId = orderId,
            };
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<VipPrePaySubmitResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/queryNewRePayOrder", req));
            // The tuple carries the reply's code field, not a payment status inside data.
            return Tuple.Create(responseResult.code, responseResult.msg);
        }


        /// <summary>
        /// 会员卡余额退回($定时任务,DWT自助收银单据部分付款退款处理) 
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="money"></param>
        /// <param name="curIndex"></param>
        /// <param name="payIndex"></param>
        /// <param name="storeCode"></param>
        /// <param name="clerkCode"></param>
        /// <returns></returns>
        public bool ZhongTaiVipPrePayReturnMoneyTask(string sheetNo, int money, int curIndex, string payIndex, string storeCode, string clerkCode)
        {
            // Called repeatedly by a scheduled job with the attempt number curIndex. Each attempt
            // is logged at Error level so it stands out in the logs.
            SysLogHelper.Error(_sysLogChannel, "CYRAVAN:ZhongTaiVipPrePayReturnMoneyTask", $"预支付退款第{curIndex}次" + sheetNo);
            try
            {
                // The query is keyed by the sheet number, and its business code decides what
                // happens next.
                var queryResult = ZhongTaiVipPrePayQuery(sheetNo);
                // On code 0 a refund is requested, and true is returned only when that refund's
                // code is also 0. Any other outcome returns false so the job can retry.
                if (queryResult.Item1 == 0)//支付确认完成允许退款
                {
                    // payIndex is appended to the sheet number inside the refund call, matching
                    // how the pre-pay ids were built.
                    if (ZhongTaiVipPrePayReturnMoney(sheetNo, money, payIndex, storeCode, clerkCode).Item1 == 0)
                    {
                        return true;
                    }
                }
                else if (queryResult.Item1 == 2)//退款完成
                {
                    // Code 2 is taken as already refunded, so the job can stop without a new
                    // request.
                    return true;
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            // Query or refund failures, exceptions included, all end here as false.
            return false;
        }


        /// <summary>
        /// 会员卡余额退回(z中台都是退到门店余额)
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="money"></param>
        /// <param name="payIndex"></param>
        /// <param name="storeCode"></param>
        /// <param name="clerkCode"></param>
        /// <param name="entityCardNo">实体卡号</param>
        /// <returns></returns>
        public Tuple<int, string> ZhongTaiVipPrePayReturnMoney(string orderId, int money, string payIndex, string storeCode, string clerkCode, string entityCardNo = "", string returnType = "", string type = "", string userId = "")
        {
            // Refunds to the card, with thirdOrderId as orderId + payIndex to match the pre-pay
            // id. The optional fields go out as empty strings when they are not given.
            var req = new
            {
                thirdOrderId = orderId + payIndex,
                money = money,
                entityCardNo = entityCardNo,
                returnType = returnType,
                type = type, // 1退积分 2退余额 3全部退
                thirdUserId = userId, //支持openId和userId
                clerkCode = clerkCode,
                storeCode = storeCode
            };
            // RequestApi exceptions propagate to the caller. The task wrapper above catches them.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<List<VipPrePayReturnMoneyResponse>>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/orderPreReturnMoney", req));
            // Returns the reply's code and message. Code 0 is what the task wrapper treats as
            // success.
            return Tuple.Create(responseResult.code, responseResult.msg);
        }

        /// <summary>
        /// 自主收银退款成功之后请求中台销单
        /// </summary>
        public ZhongTaiResponseResult<refundOrderResponse> ZhongTaiUploadErpRefundOrder(string orderId, string storeCode, string clerkCode, List<MaTSalessDetailReq> details)
        {
            // A null list throws before any request. An empty list is sent with no detail lines.
            if (details == null)
            {
                throw new Exception("订单明细为空");
            }
            // Each sold line becomes a refund line with quantity, amount and UPC.
            var details2 = new List<refundOrderDetailsRequest>();
            foreach (var detail in details)
            {
                // payMoney is cut to whole cents by the int cast, for example 12.345 becomes 1234.
                // Every line is sent with scatType 1.
                details2.Add(new refundOrderDetailsRequest
                {
                    number = detail.SaleQty,
                    payMoney = (int)(detail.SaleAmt * 100),
                    upc = detail.ItemSubno,
                    scatType = 1 //散件标志 0-非散件 1-散件 2-民生称重 3-联动称重
                });
            }
            // platformType 11 matches the value GetObjCYRAVAN uploads, so the refund reaches the
            // same kind of order.
            var req = new
            {
                orderId = orderId,
                platformType = 11, //平台类型(11自主在线收银平台)
                storeCode = storeCode,
                clerkCode = clerkCode,
                details = details2
            };
            // The deserialized reply is returned unchanged, and the caller checks its code.
            return JsonHelper.ToJsonT<ZhongTaiResponseResult<refundOrderResponse>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/order/offline/uploadErpRefundOrderForMerchantLogin", req));
        }
        #endregion

        #region 会员对接


        /// <summary>
        /// 新增会员
        /// </summary>
        public ReturnModel<string> ZhongTaiAddMember(addMemberReq req)
        {
            // Success requires code 0 and a non-empty data string, which is returned as the
            // result.
            ReturnModel<string> result = new ReturnModel<string>();
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<string>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/member/addMemberAndSendEntityCard", req));
            if (responseResult != null && responseResult.code == 0 && !string.IsNullOrEmpty(responseResult.data))
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                // Failures return code "1152" with "0" as data.
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, "0");
            }
        }

        /// <summary>
        /// 查询等级列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<memberGradeResp>> ZhongTaiGetMemberGrade()
        {
            ReturnModel<List<memberGradeResp>> result = new ReturnModel<List<memberGradeResp>>();
            // Sends the literal string "{}" as reqData, so no filter is applied.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<List<memberGradeResp>>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/member/syncMemberGrade", "{}"));
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (List<memberGradeResp>)null);
            }
        }

        /// <summary>
        /// 根据营业员查询门店
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<storeClerkResp>> ZhongTaiGetStoreClerk(string br)
        {
            ReturnModel<List<storeClerkResp>> result = new ReturnModel<List<storeClerkResp>>();
            var request = new
            {
                employeeCode = br
            };
            // The employee code is sent under employeeCode to look up the stores for that clerk.
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<List<storeClerkResp>>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/card/queryStoreClerkListV2", request));
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (List<storeClerkResp>)null);
            }
        }

        /// <summary>
        /// 查询会员充值规则列表
        /// </summary>
        /// <returns></returns>
        public ReturnModel<List<rechargeRuleResp>> ZhongTaiGetRechargeRuleList(string userId, string br)
        {
            ReturnModel<List<rechargeRuleResp>> result = new ReturnModel<List<rechargeRuleResp>>();
            // The user id and branch are sent as the third-party ids.
            var request = new
            {
                thirdUserId = userId,
                thirdStoreCode = br,
            };
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<List<rechargeRuleResp>>>(RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/recharge/queryRechargeRuleList", request));
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (List<rechargeRuleResp>)null);
            }
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <returns></returns>
        public ReturnModel<memberRechargeResp> ZhongTaiMemberRecharge(int money, string orderId, string pay_way, string czsuit_no, string thirOrderId, string userId, int giveMoney, string br, string oper)
        {
            ReturnModel<memberRechargeResp> result = new ReturnModel<memberRechargeResp>();
            // An empty czsuit_no sends type "1" together with giveMoney. Otherwise type "0" is
            // sent and giveMoney is forced to 0.
            var req = new
            {
                money = money,
                orderId = orderId,
                payMethod = this.ErpPayWayToPayMethod(pay_way),
                type = string.IsNullOrEmpty(czsuit_no) ? "1" : "0", //0充值,1储值 案例：充值1千得2千
                thirdOrderId = thirOrderId,
                thirdUserId = userId,
                giveMoney = string.IsNullOrEmpty(czsuit_no) ? giveMoney : 0, //充值独有
                storeCode = br,
                clerkCode = oper,
            };
            // RequestApi exceptions propagate. Business failures become code "1152".
            var response = RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/memberRecharge", req);
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<memberRechargeResp>>(response);
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (memberRechargeResp)null);
            }
        }

        /// <summary>
        /// 营销卡充值
        /// </summary>
        /// <returns></returns>
        public ReturnModel<entityCardRechargeResp> ZhongTaiEntityCardRecharge(int money, string orderId, string pay_way, string czsuit_no, string thirOrderId, string entityCardNo, int giveMoney, string br, string oper)
        {
            ReturnModel<entityCardRechargeResp> result = new ReturnModel<entityCardRechargeResp>();
            // Recharges one card through the batch endpoint by sending a one-element entityCardNos
            // array, with category 2 as in the card lookups.
            var req = new
            {
                cardCategoryId = 2,
                entityCardNos = new[] { entityCardNo },
                money = money,
                orderId = orderId,
                payMethod = this.ErpPayWayToPayMethod(pay_way),
                type = string.IsNullOrEmpty(czsuit_no) ? "1" : "0", //0充值,1储值 案例：充值1千得2千
                thirdOrderId = thirOrderId,
                giveMoney = string.IsNullOrEmpty(czsuit_no) ? giveMoney : 0, //充值独有
                storeCode = br,
                clerkCode = oper,
            };
            // The same type and giveMoney rules apply as in ZhongTaiMemberRecharge.
            var response = RequestApi(AppConfigHelper._ZhongTaiApiHost + "/epr/plugin/fans/memberPay/batchRecharge", req);
            var responseResult = JsonHelper.ToJsonT<ZhongTaiResponseResult<entityCardRechargeResp>>(response);
            if (responseResult != null && responseResult.code == 0 && responseResult.data != null)
            {
                return CommonDealReturnModel.Success(result, responseResult.data);
            }
            else
            {
                return CommonDealReturnModel.Fail(result, "1152", responseResult.msg, (entityCardRechargeResp)null);
            }
        }

        #endregion

        #region 工具方法
        /// <summary>
        /// Maps ERP pay ways to the API payMethod used by the two recharge calls: "X1" to "2", "X2"
        /// to "1", "A" to "5". Every other value, null included, maps to "16".
        /// </summary>
        private string ErpPayWayToPayMethod(string pay_way)
        {
            switch (pay_way)
            {
                case "X1":
                    return "2"; //支付宝
                case "X2":
                    return "1"; //微信
                case "A":
                    return "5"; //现金
                default:
                    return "16"; //其他 15 线下现金 16银联 17线下支付宝 18线下微信 19线下POS
            }
        }
        /// <summary>
        /// 获取中台配置信息
        /// </summary>
        /// <returns></returns>
        private ZhongTaiConfigInfo GetZhongTaiConfigInfo()
        {
            //声明数据（初始化连接）
            BaseDI _db = ObjectFactoryHelper<BaseDI>.GetInstrance(this._sysLogChannel);

            //存储过程返回值转化实体类
            DbPars d1 = new DbPars() { ParameterName = "@as_msg", Value = "" };
            // @as_msg is the only parameter passed to zt_pr_get_config, and it is given an empty
            // starting value.
            DbPars[] dbPars = new DbPars[] { d1 };
            // The result rows are mapped onto ZhongTaiConfigInfo, and only the first row is used.
            List<ZhongTaiConfigInfo> configList = _db.QueryData<ZhongTaiConfigInfo>(
                "zt_pr_get_config",
                dbPars,
                false, true, false, false);

            // A null list gives null, and an empty list also gives null through FirstOrDefault.
            // The constructor then throws in both cases.
            if (configList == null)
            {
                return null;
            }
            return configList.FirstOrDefault();
        }

        /// <summary>
        /// 查询商品的中台所需信息
        /// </summary>
        /// <param name="itemNo">商品编码</param>
        /// <returns></returns>
        protected ItemZT GetItemDetails(string itemNo)
        {
            // Each product code reads a different table, but every query returns the same four
            // columns: item_id, item_name, brandCode, sx_flag.
            StringBuilder sql = new StringBuilder();
            if (_productCode == "2" || _productCode == "27")
            {
                // For codes "2" and "27", brandCode is the item class number where item_flag is
                // '1'. sx_flag maps 'J' and 'N' to 1, 'Z' to 2, anything else to 0.
                sql.Append("select a.item_id,a.item_name,ISNULL(c.item_clsno,'') brandCode,");
                sql.Append("(case b.sx_flag when 'J' then 1 when 'N' then 1 when 'Z' then 2 else 0 end) sx_flag ");
                sql.Append("from bi_t_item_info a left join bi_t_item_e b on a.item_id=b.item_id ");
                sql.Append("left join bi_t_item_cls c on c.item_flag='1' and c.item_clsid=a.item_brand ");
                sql.Append("where a.item_no=@itemNo");
            }
            else if (_productCode == "24")
            {
                // Code "24" returns the item number as item_id. GetObj fills goodsId only for
                // codes "2", "27" and "22", so this value is not converted there.
                sql.Append("select a.item_no as item_id,a.item_name,ISNULL(a.item_brand,'') brandCode,");
                sql.Append("(case isnull(a.flag2,'') when 'J' then 1 when 'N' then 1 when 'Z' then 2 else 0 end) sx_flag ");
                sql.Append("from bi_t_item_info a where a.item_no=@itemNo");
            }
            else if (_productCode == "22")
            {
                // Code "22" sets sx_flag to 2 for fresh types '1' to '3' and to 1 otherwise.
                sql.Append("select fitem_id item_id,fitem_name item_name,fitem_brdno brandCode,case when ffresh_type = '1' or ffresh_type = '2' or ffresh_type = '3' then '2' else '1' end sx_flag from t_bi_master where fitem_no=@itemNo");
            }
            else if (_productCode == "18" || _productCode == "32")//e10
            {
                // Codes "18" and "32" look the item up by Id, so the item number passed in has to
                // be that Id. A ValuationFlag of '1' gives sx_flag 2.
                sql.Append("SELECT a.Id as item_id,Name as item_name,a.ItemBrandId as brandCode,case ValuationFlag when  '1' then '2' else '1' end as sx_flag FROM item a WHERE a.Id =@itemNo");
            }

            // The item number is bound as a parameter, so it is not spliced into the SQL text.
            DbPars[] dbPars = new DbPars[] { new DbPars() { ParameterName = "@itemNo", Value = itemNo } };
            List<ItemZT> items = ObjectFactoryHelper<BaseDI>.GetInstrance(_sysLogChannel).QueryData<ItemZT>(
                sql.ToString(),
                dbPars,
                true, true, false, false);

            // When several rows match, the first one is used.
            var itemDetail = items?.FirstOrDefault();
            if (itemDetail == null)
            {
                // A missing item stops the whole order build. Neither GetObj nor GetObjCYRAVAN
                // catches this.
                throw new Exception("未查询到itemNo=" + itemNo + "的商品");
            }
            return itemDetail;
        }
        #endregion
    }
}
