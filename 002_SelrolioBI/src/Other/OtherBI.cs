/*
 * Serves string-returning request handlers and scheduled background jobs for one log channel
 * (customer, branch and product code), with ERP reads and writes going through a single OtherDI.
 * The handlers branch on a DataType or Type string and call OtherDI, another BI class or a remote
 * HTTP endpoint. They wrap the outcome as JSON inside a WCFResult, and after logging turn an
 * exception into an ErpErr or BusinessErr result. Most sync jobs share one pattern: choose
 * branches, read the last uploaded timestamp from a sync-notes endpoint, pull rows from the ERP,
 * skip when a checksum matches the one cached after the last accepted upload, post the rows, and
 * cache the new checksum only on code "0000". Daily middleware jobs use static fields on
 * MiddlewareDailyTaskModel, date-stamped cache files and named locks to limit how often they run.
 * Wcf_YSManage is reused internally by its own password check and by OperGrantSync.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selrolio.DI.Other;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api;
using Selrolio.Model.Erp.Boss;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.Other;
using Selrolio.Model.Sys;
using Selrolio.Model.Api.Request;
using Selrolio.Model.Api.Table;
using Selrolio.Model.Api.Response;
using Selrolio.DI.Sys;
using Selrolio.DI.PDA;
using Selrolio.BI.ZhongTai;
using System.Diagnostics;
using Selrolio.BI.Cyravan;

namespace Selrolio.BI.Other
{
    /// <summary>
    /// Derives from BaseBI, which holds _sysLogChannel; most methods read the customer id, branch
    /// number and product code from that channel, so an instance works for the channel it was built
    /// with.
    /// </summary>
    public class OtherBI : BaseBI
    {
        /// <summary>
        /// Data-access object for this channel's ERP database; stored procedure calls, queries and
        /// CSV exports in this class go through it.
        /// </summary>
        private OtherDI _otherDI;

        /// <summary>
        /// Hands the channel to BaseBI and then obtains the OtherDI for the same channel, so both
        /// always refer to one customer and branch.
        /// </summary>
        public OtherBI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
            // Obtained from ObjectFactoryHelper for this channel instead of being constructed
            // here, so the instance is whatever the factory supplies for that channel.
            _otherDI = ObjectFactoryHelper<OtherDI>.GetInstrance(_sysLogChannel);
        }

        /// <summary>
        /// 御商定制消费线数据调用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string YuShang_DataCall(YsProduceParamModel req, bool isWcfDuplex = true)
        {
            // g is only a result builder: Success or Error fills it, and the whole envelope is
            // then serialized, so the caller always receives a JSON string rather than an
            // exception.
            var g = new WCFResult<string>();

            try
            {
                // The request goes to DataCall unchanged; unlike YuShang_NewDataCall, no DataType
                // value is intercepted here.
                DataSet ds = _otherDI.DataCall(req);
                // The DataSet is serialized first and that string becomes the Success data, so the
                // reply is JSON nested inside the JSON envelope.
                return JsonHelper.ToJsonStr(g.Success(JsonHelper.ToJsonStr(ds)));
            }
            catch (Exception ex)
            {
                // Any failure, database errors included, is logged and returned as ErpErr carrying
                // the exception message.
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(g.Error(KmWCFError.ErpErr, ex.Message));
            }
        }


        /// <summary>
        /// 御商定制消费线数据调用
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string YuShang_NewDataCall(YsProduceParamModel req, bool isWcfDuplex = true)
        {
            // Four DataType values (IsZhongTai, RunBossSummary, AllShop, IsBossSummary) are
            // answered here, and any other value falls through to OtherDI.NewDataCall. Each
            // special branch returns on its own, so the order of the checks does not change the
            // result.
            var g = new WCFResult<string>();

            try
            {
                if (req.DataType == "IsZhongTai")
                {                 
                    try
                    {
                        // Both the ZhongTai flag and the WPT status are read before branching, so
                        // the status appears in either form of the reply.
                        var isZhongTai = ZhongTaiBI.IsZhongTai(_sysLogChannel);
                        var status = _otherDI.GetWPTStatus(_sysLogChannel);
                        if (isZhongTai)
                        {
                            // In ZhongTai mode the reply also carries the _mid and _key fields of
                            // a ZhongTaiBI instance for this channel, next to the status.
                            var zhongTaiBI = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
                            return JsonHelper.ToJsonStr(g.Success(JsonHelper.ToJsonStr(new
                            {
                                IsZhongTai = true,
                                MID = zhongTaiBI._mid,
                                Key = zhongTaiBI._key,
                                Status = status,
                            })));
                        }
                        else
                        {
                            return JsonHelper.ToJsonStr(g.Success(JsonHelper.ToJsonStr(new
                            {
                                IsZhongTai = false,
                                msg = "ok",
                                Status = status
                            })));
                        }                                    
                    }
                    catch (Exception ex)
                    {
                        // A failure while probing is still returned as Success, with IsZhongTai
                        // false, Status false and the exception text in msg, so a caller reading
                        // this value sees a negative answer instead of an error code.
                        SysLogHelper.Error(_sysLogChannel, ex);
                        return JsonHelper.ToJsonStr(g.Success(JsonHelper.ToJsonStr(new
                        {
                            IsZhongTai = false,
                            msg = ex.Message,
                            Status = false,
                        })));
                    }
                }
                if (req.DataType == "RunBossSummary")
                {
                    // Returns the JSON produced by BossSummary as it is, which is a BusinessErr
                    // result when a summary is already running.
                    return BossSummary(req.StartDate);
                }
                if (req.DataType == "AllShop")
                {
                    // Asks the base service which branches the given mobile is granted; when the
                    // transport fails (Item1 false) the request ends with ErpErr before the ERP is
                    // queried.
                    string host = AppConfigHelper._baseUrl + "/api/base/ClientSync/GetAllGrantInfoByMobile";
                    var para = JsonHelper.ToJsonStr(new { custId = _sysLogChannel.custId, Mobile = req.Mobile });
                    var result = HttpHelper.PostHttp<KmmResult<AccountGrantCustMobileRes>>(_sysLogChannel, host, para);
                    if (!result.Item1) { return JsonHelper.ToJsonStr(g.Error(KmWCFError.ErpErr, "查询GetAllGrantInfoByMobile异常")); }
                    // BranchNo "%" requests every shop; the returned list can contain a row whose
                    // own BranchNo is "%", which the loop below keeps aside instead of filtering.
                    YsProduceParamModel paramModel = new YsProduceParamModel { DataType = "AllShop", BranchNo = "%" };
                    // The DataSet is serialized and read back as YsShopAllModel, so its DATA_1
                    // list is filled from the table of that name in the JSON.
                    var shopModelList = JsonHelper.ToJsonT<YsShopAllModel>(JsonHelper.ToJsonStr(_otherDI.NewDataCall(paramModel)));
                    // Filtering happens only when the grant call answered "0000" with GrantType
                    // "0" and the ERP returned shops; in every other case the unfiltered ERP list
                    // is returned.
                    if (result.Item2.code == "0000" && result.Item2.data.GrantType == "0" && shopModelList.DATA_1 != null && shopModelList.DATA_1.Count > 0)
                    {
                        int oldCount = shopModelList.DATA_1.Count;
                        YsShopItemModel usShopModel = null;
                        // Walks backwards so RemoveAt does not shift rows that are still to be
                        // visited. A shop is removed when no grant entry has the same BranchId,
                        // both sides trimmed; the "%" row is remembered in usShopModel.
                        for (int i = shopModelList.DATA_1.Count - 1; i >= 0; i--)
                        {
                            if (shopModelList.DATA_1[i].BranchNo != "%")
                            {
                                if (result.Item2.data.AccountGrantList.Where(n => n.BranchId.Trim() == shopModelList.DATA_1[i].BranchNo.Trim()).Count() == 0)
                                {
                                    shopModelList.DATA_1.RemoveAt(i);
                                }
                            }
                            else
                            {
                                usShopModel = shopModelList.DATA_1[i];
                            }                         
                        }
                        // Only when at least one shop was removed and a "%" row exists: that row
                        // is dropped and, with more than one shop left, a row named 授权门店 whose
                        // BranchNo joins the remaining numbers with '|' goes to the front.
                        // Example: DATA_1 = %, 001, 002, 003 and grants 001, 003 → 002 removed,
                        // count 4→3, % removed, result "001|003", 001, 003. With one shop left, no
                        // joined row is added.
                        if (oldCount != shopModelList.DATA_1.Count && usShopModel != null)
                        {
                            shopModelList.DATA_1.Remove(usShopModel);
                            if (shopModelList.DATA_1.Count > 1)
                            {
                                StringBuilder sb = new StringBuilder();
                                for (var j = 0; j < shopModelList.DATA_1.Count; j++)
                                {
                                    sb.Append(shopModelList.DATA_1[j].BranchNo.Trim());
                                    if (j != (shopModelList.DATA_1.Count - 1))
                                    {
                                        sb.Append("|");
                                    }
                                }
                                shopModelList.DATA_1.Insert(0, new YsShopItemModel { BranchName = "授权门店", BranchNo = sb.ToString() });
                            }
                        }
                    }
                    // Builds a fresh WCFResult instead of g; the envelope shape is the same either
                    // way.
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(shopModelList)));
                }
                if (req.DataType == "IsBossSummary")
                {
                    try
                    {
                        // The status string from the data layer is returned as the Success data.
                        var status = _otherDI.GetBossSummaryStatus(_sysLogChannel);
                        return JsonHelper.ToJsonStr(g.Success(status));
                    }
                    catch (Exception ex)
                    {
                        // A read failure is logged and answered as Success with status "0", so
                        // callers never get an error from this query.
                        SysLogHelper.Error(_sysLogChannel, ex);
                        return JsonHelper.ToJsonStr(g.Success("0"));
                    }
                }
                // Any other DataType goes to the newer stored data call unchanged, and the whole
                // DataSet is returned as JSON.
                DataSet ds = _otherDI.NewDataCall(req);
                return JsonHelper.ToJsonStr(g.Success(JsonHelper.ToJsonStr(ds)));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(g.Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 御商调用经营的存储过程
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string YuShang_NewDataCall16(RunErpProcedureCommonFuncReq req, bool isWcfDuplex = true)
        {
            try
            {
                // Delegates to CyravanBI.RunErpProcedureCommonFunc and converts its Success, Data
                // and Message into the same envelope the other handlers use; Data is serialized
                // into the data string.
                var ret = ObjectFactoryHelper<CyravanBI>.GetInstrance(_sysLogChannel).RunErpProcedureCommonFunc(req, isWcfDuplex);
                if (ret.Success)
                {
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(ret.Data)));
                }
                else
                {
                    // A failed procedure call becomes ErpErr with the message reported by
                    // CyravanBI.
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ret.Message));
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 御商定制消费线网店授权门店
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string Wcf_QueryShopGrantInfo(YsProduceParamModel req, bool isWcfDuplex = true)
        {
            try
            {
                // Always asks DataCall for every shop with BranchNo "%" and returns the raw
                // DataSet JSON, without the grant filtering that YuShang_NewDataCall applies.
                YsProduceParamModel paramModel = new YsProduceParamModel { DataType = "AllShop", BranchNo = "%" };
                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(_otherDI.DataCall(paramModel))));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 获取Erp有更新的订单
        /// </summary>
        /// <returns></returns>
        public string Wcf_QueryCloudOrder(CloudOrderModel req, bool isWcfDuplex = true)
        {
            try
            {
                // A table with a resultBool column holds a status answer instead of order rows. If
                // any table has that column, the first row of table 0 is returned as a
                // CloudOrderFlagModel; otherwise table 0 is returned as rows, and a DataSet with
                // no tables yields an empty data string.
                var source = _otherDI.CloudOrderDataCall(req);
                string data = string.Empty;
                var flag = false;
                foreach (DataTable table in source.Tables)
                {
                    foreach (DataColumn col in table.Columns)
                    {
                        if (col.ColumnName == "resultBool")
                        {
                            flag = true;
                            // break leaves only the column loop; the table loop continues but flag
                            // is never reset, so one match in any table is enough.
                            break;
                        }
                    }
                }
                if (!flag)
                {
                    if (source.Tables.Count > 0)
                    {
                        data = JsonHelper.ToJsonStr(source.Tables[0]);
                    }
                }
                else
                {
                    data = JsonHelper.ToJsonStr(ReflectionHelper.DataTableToList<CloudOrderFlagModel>(source.Tables[0]).FirstOrDefault());
                }

                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(data));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 获取Erp有更新的订单,餐饮
        /// </summary>
        /// <returns></returns>
        public string Wcf_QueryCYCloudOrder(CYCloudOrderModel req, bool isWcfDuplex = true)
        {
            try
            {
                // Unlike Wcf_QueryCloudOrder, every table is returned, keyed by its TableName:
                // plain tables as rows, and tables that carry resultBool reduced to their first
                // row as a CloudOrderFlagModel.
                var source = _otherDI.CYCloudOrderDataCall(req);
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                var flag = false;
                int index = -1;
                foreach (DataTable table in source.Tables)
                {
                    index++;
                    // flag is reset for each table, and index follows the loop position so
                    // source.Tables[index] is the table currently visited.
                    flag = false;
                    foreach (DataColumn col in table.Columns)
                    {
                        if (col.ColumnName == "resultBool")
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        dataDic.Add(table.TableName, table);
                    }
                    else
                    {
                        CloudOrderFlagModel flagData = ReflectionHelper.DataTableToList<CloudOrderFlagModel>(source.Tables[index]).FirstOrDefault();
                        dataDic.Add(table.TableName, flagData);
                    }
                }

                // The dictionary is serialized into the data string, so the caller gets a JSON
                // object whose keys are the table names.
                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(dataDic)));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 小程序调用PDA的接口
        /// </summary>
        /// <returns></returns>
        public string Wcf_MiniProgram_Duplex(MPInputModel req, bool isWcfDuplex = true)
        {
            try
            {
                // Only GetVipInfo and InsertVip are accepted; any other Type gets ParamErr. Each
                // returns only the first element of the data-layer result, serialized, so an empty
                // result gives the JSON text null.
                if (req.Type == "GetVipInfo")/*查询会员*/
                {
                    object[] objArr = new object[2];
                    var data = _otherDI.MPGetVipInfoData(req.VipNo, ref objArr);
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(data.FirstOrDefault())));
                }
                else
                {
                    if (req.Type == "InsertVip")/*insert会员*/
                    {
                        object[] objArr = new object[3];
                        var data = _otherDI.MPInsertVipInfoData(req.VipNo, req.VipNo, req.VipNo, ref objArr);
                        return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(data.FirstOrDefault())));
                    }
                    else
                    {
                        return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ParamErr, "无效的类型，请确认类型!"));
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }


        /// <summary>
        /// 御商定制Erp的接口：查询系统总部门店,查询操作员
        /// </summary>
        /// <returns></returns>
        public string Wcf_YSManage(YSManageModel req, bool isWcfDuplex = true)
        {
            try
            {
                // Dispatches on req.DataType through nested ifs. List queries put a count in the
                // second Success argument: the paged total for Branch, Sup and Oper, the list
                // length for Pos, Cashier and Operator, and 0 for OffLineBranch; Item, VipSet and
                // OperGrant pass no count.
                if (req.DataType == "Branch")/*查询系统总部门店*/
                {
                    int num = 0;
                    // num is passed by ref; whatever the data layer writes there for this key,
                    // page size and page becomes the count in the reply.
                    var data = _otherDI.GetZzgZfBranchInfo(req.Key, req.PageSize, req.CurrentPage, ref num);
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(data), num));
                }
                else
                {
                    if (req.DataType == "Pos")/*查询POS机号*/
                    {
                        var posCodelist = _otherDI.GetPosCode(req.Branch_no);

                        // A null or empty list gives a count of 0 while the list itself is still
                        // serialized.
                        var posCodeCount = 0;
                        if (posCodelist != null && posCodelist.Count > 0)
                        {
                            posCodeCount = posCodelist.Count;
                        }
                        return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(posCodelist), posCodeCount));
                    }
                    else
                    {
                        if (req.DataType == "Cashier")/*查询收银员*/
                        {
                            var cashierlist = _otherDI.GetPdaCashier(req.Branch_no);

                            var cashierCount = 0;
                            if (cashierlist != null && cashierlist.Count > 0)
                            {
                                cashierCount = cashierlist.Count;
                            }
                            return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(cashierlist), cashierCount));
                        }
                        else
                        {
                            if (req.DataType == "Item")/*查询商品*/
                            {
                                // Searches items in the channel's own branch rather than
                                // req.Branch_no, using req.Key as the search text and an empty
                                // string as the third argument.
                                var itemlist = _otherDI.GetItemList(_sysLogChannel.branchNo, req.Key, "");
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(itemlist)));
                            }
                            else if (req.DataType == "VipSet")/*查询会员类型*/
                            {
                                var vipTypeList = _otherDI.GetVipTypeList();
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(vipTypeList)));
                            }
                            else if (req.DataType == "Sup")/*查询供应商*/
                            {
                                int supCount = 0;
                                var supList = _otherDI.SelectSupInfoData(req.Key, req.PageSize, req.CurrentPage, ref supCount);
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(supList), supCount));
                            }
                            else if (req.DataType == "Oper")/*查询操作员*/
                            {
                                int operCount = 0;
                                var operList = _otherDI.SelectOperInfoData(req.Key, req.PageSize, req.CurrentPage, ref operCount);
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(operList), operCount));
                            }
                            else if (req.DataType == "OffLineBranch")/*查询总部门店*/
                            {
                                // Merges the ERP branch list with grant status from the base
                                // service; exceptions thrown there fall through to the outer catch
                                // and become ErpErr.
                                var accInfo = GetBranchInfoByManage(req.CustId, req.AccountId);
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(accInfo), 0));
                            }
                            else if (req.DataType == "Operator")/*查询操作员*/
                            {
                                // The count is the number of operators returned for req.Key, or 0
                                // for a null or empty list.
                                var operatorList = _otherDI.SelectOperatorData(req.Key);
                                var operatorCount = 0;
                                if (operatorList != null && operatorList.Count > 0)
                                {
                                    operatorCount = operatorList.Count;
                                }
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(operatorList), operatorCount));
                            }
                            else if (req.DataType == "OperGrant")/*查询操作员权限*/
                            {
                                // GetOperGrantInfo returns a DataSet read strictly by position:
                                // table 0 price flags, 1 menu functions, 2 branches, 3 item
                                // classes, 4 departments, 5 suppliers. At least six tables are
                                // needed; indexing a missing one throws and the outer catch
                                // answers ErpErr.
                                var opergrant = _otherDI.GetOperGrantInfo(req.Key);
                                var oper = _otherDI.SelectOperatorData(req.Key).FirstOrDefault();
                                YSOperGrant data = new YSOperGrant();
                                data.OperId = req.Key;
                                // An unknown operator is still answered: empty name, status 无效 and
                                // no JobRole, with the grant fields filled from whatever the grant
                                // query returned.
                                if (oper == null)
                                {
                                    data.OperName = "";
                                    data.OperStatus = "无效";
                                }
                                else if (oper != null)
                                {
                                    data.JobRole = oper.JobRole;
                                    data.OperName = oper.OperName;
                                    data.OperStatus = oper.OperStatus;
                                }

                                // Row 0 of table 0 is mapped to ShieldPrice and its three flags
                                // are trimmed into one string. Example: flags 1, 0, 1 →
                                // "CostpriceGrant:1;PfpriceGrant:0;PspriceGrant:1".
                                var shieldPrice = opergrant.Tables[0]?.Rows[0]?.ConvertToModel<ShieldPrice>();
                                data.ShieldPrice = "CostpriceGrant:" + shieldPrice?.CostpriceGrant.Trim() + ";PfpriceGrant:" + shieldPrice?.PfpriceGrant.Trim() + ";PspriceGrant:" + shieldPrice?.PspriceGrant.Trim();

                                // Rows with an empty Funcid are dropped; each remaining row
                                // becomes "[code]name" with both parts trimmed, and Aggregate
                                // appends each with a trailing ';'. Example: (F01, Sale) and (F02,
                                // Stock) → "[F01]Sale;[F02]Stock;". An empty table gives "".
                                if (opergrant.Tables[1]?.Rows.Count > 0)
                                {
                                    var projects = opergrant.Tables[1]
                                        ?.AsEnumerable()
                                        .Where(row => !string.IsNullOrEmpty(row.Field<string>("Funcid")))
                                        .Select(row => new
                                        {
                                            FullName = $"[{row.Field<string>("Funcid").Trim()}]" + $"{row.Field<string>("FunName").Trim()}"
                                        });

                                    data.MenuGrant = projects != null ? projects.Aggregate("", (current, row) => current + row.FullName + ";") : null;
                                }
                                else
                                {
                                    data.MenuGrant = "";
                                }

                                // Same "[code]name;" format for granted branches, built from
                                // BranchNo and BranchName.
                                if (opergrant.Tables[2]?.Rows?.Count > 0)
                                {
                                    var projects = opergrant.Tables[2]
                                        ?.AsEnumerable()
                                        .Where(row => !string.IsNullOrEmpty(row.Field<string>("BranchNo")))
                                        .Select(row => new
                                        {
                                            FullName = $"[{row.Field<string>("BranchNo").Trim()}]" + $"{row.Field<string>("BranchName").Trim()}"
                                        });

                                    data.BranchGrant = projects != null ? projects.Aggregate("", (current, row) => current + row.FullName + ";") : null;
                                }
                                else
                                {
                                    data.BranchGrant = "";
                                }

                                // Same format for granted item classes, built from ItemClsno and
                                // ItemClsName.
                                if (opergrant.Tables[3]?.Rows?.Count > 0)
                                {
                                    var projects = opergrant.Tables[3]
                                        ?.AsEnumerable()
                                        .Where(row => !string.IsNullOrEmpty(row.Field<string>("ItemClsno")))
                                        .Select(row => new
                                        {
                                            FullName = $"[{row.Field<string>("ItemClsno").Trim()}]" + $"{row.Field<string>("ItemClsName").Trim()}"
                                        });

                                    data.ItemClsGrant = projects.Aggregate("", (current, row) => current + row.FullName + ";");
                                }
                                else
                                {
                                    data.ItemClsGrant = "";
                                }

                                // Same format for granted departments, built from Deptno and
                                // DeptName.
                                if (opergrant.Tables[4]?.Rows?.Count > 0)
                                {
                                    var projects = opergrant.Tables[4]
                                        ?.AsEnumerable()
                                        .Where(row => !string.IsNullOrEmpty(row.Field<string>("Deptno")))
                                        .Select(row => new
                                        {
                                            FullName = $"[{row.Field<string>("Deptno").Trim()}]" + $"{row.Field<string>("DeptName").Trim()}"
                                        });

                                    data.DepGrant = projects.Aggregate("", (current, row) => current + row.FullName + ";");
                                }
                                else
                                {
                                    data.DepGrant = "";
                                }

                                // Same format for granted suppliers, built from SupNo and SupName.
                                if (opergrant.Tables[5]?.Rows?.Count > 0)
                                {
                                    var projects = opergrant.Tables[5]
                                        ?.AsEnumerable()
                                        .Where(row => !string.IsNullOrEmpty(row.Field<string>("SupNo")))
                                        .Select(row => new
                                        {
                                            FullName = $"[{row.Field<string>("SupNo").Trim()}]" + $"{row.Field<string>("SupName").Trim()}"
                                        });

                                    data.SupGrant = projects.Aggregate("", (current, row) => current + row.FullName + ";");
                                }
                                else
                                {
                                    data.SupGrant = "";
                                }

                                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(data)));
                            }
                            else if (req.DataType == "CheckOperPwd")/*校验操作员密码*/
                            {
                                // An unknown operator is rejected before any password work, with
                                // the message 用户不存在.
                                var oper = _otherDI.SelectOperatorData(req.Key).FirstOrDefault();
                                if (oper == null)
                                {
                                    return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, "用户不存在！"));
                                }
                                string operPwd = string.Empty;
                                // The plain password is encrypted with the scheme this product
                                // code uses and compared with the stored OperPw. Products "2" and
                                // "27" use KmEncryptForYs, the WX series uses the DES helper and
                                // every other product KmEncrypt. Wcf_Erp_Duplex repeats these
                                // branches, so the two must change together.
                                if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")/*御商消费线*/
                                {
                                    operPwd = EncryptHelper2.KmEncryptForYs(req.Password);
                                }
                                else if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))//微信
                                {
                                    operPwd = EncryptHelper2.EncryptDES(req.Password, "KEY_HERE");
                                }
                                else
                                {
                                    operPwd = EncryptHelper2.KmEncrypt(req.Password);//密码
                                }
                                if (operPwd == oper.OperPw)
                                {
                                    // On a match the grant data comes from a recursive
                                    // Wcf_YSManage call with DataType OperGrant. Its complete JSON
                                    // envelope becomes the data string of a second Success
                                    // envelope, so the caller unwraps twice.
                                    YSManageModel infoModel = new YSManageModel { DataType = "OperGrant", CustId = _sysLogChannel.custId, Key = req.Key };
                                    string operjson = Wcf_YSManage(infoModel);
                                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(operjson));
                                }
                                else
                                {
                                    // A wrong password returns ErpErr with the message 密码错误, the
                                    // same error code used for database failures.
                                    return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, "密码错误！"));
                                }
                            }
                            else/*无效的类型，请确认类型*/
                            {
                                // Any DataType not matched above is answered with ParamErr.
                                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ParamErr, "无效的类型，请确认类型!"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 查询老板通商家账号对应的门店
        /// </summary>
        /// <param name="custId"></param>
        /// <param name="accountId"></param>
        /// <returns></returns>
        private KmmResult<List<AccountGrantJoinInfo>> GetBranchInfoByManage(int custId, int accountId)
        {
            // Returns every ERP branch except blank ones and "%" as AccountGrantJoinInfo, with
            // Status copied from the base service's grant record of the same BranchId; branches
            // without a grant keep the default Status. When the method returns, code is "0000".
            KmmResult<List<AccountGrantJoinInfo>> accountGrantList = new KmmResult<List<AccountGrantJoinInfo>>();
            string host = AppConfigHelper._baseUrl + "/api/base/ClientSync/GetAllGrantInfoById";
            var para = JsonHelper.ToJsonStr(new { CustId = custId, AccountId = accountId });
            var result = HttpHelper.PostHttp<KmmResult<List<AccountGrantJoinInfo>>>(_sysLogChannel, host, para);
            // Throws only when the call failed and also returned no data; the caller's handler
            // catches it.
            if (!result.Item1 && result.Item2.data == null) { throw new Exception("查询GetAllGrantInfoById异常"); }

            YsProduceParamModel paramModel = new YsProduceParamModel { DataType = "AllShop", BranchNo = "%" };
            // Uses DataCall, not NewDataCall, to load the full shop list with BranchNo "%".
            var shopModelList = JsonHelper.ToJsonT<YsShopAllModel>(JsonHelper.ToJsonStr(_otherDI.DataCall(paramModel)));
            accountGrantList.code = "0000";
            accountGrantList.data = new List<AccountGrantJoinInfo>();
            if (shopModelList != null && shopModelList.DATA_1.Count > 0)
            {
                foreach (var item in shopModelList.DATA_1)
                {
                    if (!string.IsNullOrEmpty(item.BranchNo) && item.BranchNo != "%")
                    {
                        // BranchId and BranchName are trimmed here; the match below compares with
                        // the grant list's BranchId as given, without trimming.
                        accountGrantList.data.Add(new AccountGrantJoinInfo { BranchId = item.BranchNo.Trim(), BranchName = item.BranchName.Trim() });
                    }
                }

                AccountGrantJoinInfo is_exit = null;
                foreach (var item in accountGrantList.data)
                {
                    // The first grant with an equal BranchId supplies Status; later grants for the
                    // same branch are not consulted.
                    is_exit = result.Item2.data.Where(n => n.BranchId == item.BranchId).FirstOrDefault();
                    if (is_exit != null)
                    {
                        item.Status = is_exit.Status;
                    }
                }
                return accountGrantList;
            }
            return accountGrantList;
        }

        /// <summary>
        /// 御商定制ERP扫码入口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string Wcf_Erp_Duplex(ScanEntryModel req, bool isWcfDuplex = true)
        {
            try
            {
                // The request object is changed in place: CustId is forced to the channel's
                // customer and Password is replaced by its encrypted form before the ERP call, so
                // the caller's object no longer holds the plain password.
                req.CustId = _sysLogChannel.custId;
                // Same product-code rules as the CheckOperPwd branch of Wcf_YSManage: "2" and
                // "27", then the WX series, then every other product.
                if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
                {
                    req.Password = EncryptHelper2.KmEncryptForYs(req.Password);
                }
                else if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))//微信
                {
                    req.Password = EncryptHelper2.EncryptDES(req.Password, "KEY_HERE");
                }
                else
                {
                    req.Password = EncryptHelper2.KmEncrypt(req.Password);
                }
                // Only table 0 of the result is returned; with no tables the data string stays
                // empty but the reply is still Success.
                var ds = _otherDI.ErpDataCallNew(req);
                string data = string.Empty;

                if (ds != null && ds.Tables.Count > 0)
                {
                    data = JsonHelper.ToJsonStr(ds.Tables[0]);
                }

                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(data));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 御商定制消费线可视化页面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string Wcf_CurrencyReport_Duplex(CallOfflineDTO model, bool isWcfDuplex = true)
        {
            try
            {
                string data = string.Empty;
                // Each case fills data with JSON; an unknown DataType leaves it empty and still
                // returns Success. Single-table cases return table 0, while multi-table cases
                // return a dictionary keyed by table name.
                switch (model.DataType)
                {
                    case "GetBranchList":
                        var dsGBL = _otherDI.GetBranchList();
                        if (dsGBL != null && dsGBL.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsGBL.Tables[0]);
                        }
                        break;
                    case "GetGoodsClsList":
                        var dsGGL = _otherDI.GetGoodsClsList();
                        if (dsGGL != null && dsGGL.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsGGL.Tables[0]);
                        }
                        break;
                    case "GetSaleManagement":
                        #region 获取销售总览
                        // Combines two queries: every table of GetSaleManagement under its own
                        // name, then table 0 of GetSaleManagementZST under a computed key.
                        // Example: two tables in the first set → key "DATA_3". Dictionary.Add
                        // throws if a first-set table already uses that name.
                        var dsGSM = _otherDI.GetSaleManagement(model);
                        var dsGSMZ = _otherDI.GetSaleManagementZST(model);
                        Dictionary<string, object> dst = new Dictionary<string, object>();
                        foreach (DataTable table in dsGSM.Tables)
                        {
                            dst.Add(table.TableName, table);
                        }
                        if (dsGSMZ != null && dsGSMZ.Tables.Count > 0)
                        {
                            dst.Add("DATA_" + (dsGSM.Tables.Count + 1).ToString(), dsGSMZ.Tables[0]);
                        }
                        data = JsonHelper.ToJsonStr(dst);
                        #endregion
                        break;
                    case "GetSaleManagementZST":
                        var dsGSMZ_ = _otherDI.GetSaleManagementZST(model);
                        if (dsGSMZ_ != null && dsGSMZ_.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsGSMZ_.Tables[0]);
                        }
                        break;
                    case "GetSaleReach":
                        #region 获取销售完成情况
                        var dsGSR = _otherDI.GetSaleReach(model);
                        if (dsGSR != null && dsGSR.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsGSR.Tables[0]);
                        }
                        #endregion
                        break;
                    case "GetFreightYard":
                        #region GetFreightYard
                        var dsFY = _otherDI.GetFreightYard(model);
                        if (dsFY != null && dsFY.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsFY.Tables[0]);
                        }
                        #endregion
                        break;
                    case "GetPriceBelt":
                        #region 价格带
                        var dsPB = _otherDI.GetPriceBelt(model);
                        if (dsPB != null && dsPB.Tables.Count > 0)
                        {
                            data = JsonHelper.ToJsonStr(dsPB.Tables[0]);
                        }
                        #endregion
                        break;
                    case "GuestsAnalysis"://门店客单数据
                        // This and the following cases differ only in the data call: every
                        // returned table is added under its TableName and the dictionary is
                        // serialized as the data string.
                        var dsgasy = _otherDI.GuestsAnalysis(model);
                        Dictionary<string, object> dsgasy_ = new Dictionary<string, object>();
                        foreach (DataTable table in dsgasy.Tables)
                        {
                            dsgasy_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dsgasy_);
                        break;
                    case "StockAnalysis"://门店库存周转
                        var dssy = _otherDI.StockAnalysis(model);
                        Dictionary<string, object> dssy_ = new Dictionary<string, object>();
                        foreach (DataTable table in dssy.Tables)
                        {
                            dssy_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dssy_);
                        break;
                    case "FreightYardAnalysis"://门店运价分析
                        var dsfy = _otherDI.FreightYardAnalysis(model);
                        Dictionary<string, object> dsfy_ = new Dictionary<string, object>();
                        foreach (DataTable table in dsfy.Tables)
                        {
                            dsfy_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dsfy_);
                        break;
                    case "PriceZoneAnalysis"://价格带分析
                        var dspz = _otherDI.PriceZoneAnalysis(model);
                        Dictionary<string, object> dspz_ = new Dictionary<string, object>();
                        foreach (DataTable table in dspz.Tables)
                        {
                            dspz_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dspz_);
                        break;
                    case "PriceZoneAnalysisDetail"://价格带分析详情
                        var dspzd = _otherDI.PriceZoneAnalysisDetail(model);
                        Dictionary<string, object> dspzd_ = new Dictionary<string, object>();
                        foreach (DataTable table in dspzd.Tables)
                        {
                            dspzd_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dspzd_);
                        break;
                    case "SaleWell":
                        #region SaleWell
                        var dsss = _otherDI.GetSaleWellItem(model);
                        Dictionary<string, object> dsss_ = new Dictionary<string, object>();
                        foreach (DataTable table in dsss.Tables)
                        {
                            dsss_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dsss_);
                        #endregion
                        break;
                    case "SaleUn":
                        #region SaleUn
                        var dSU = _otherDI.GetSaleUnItem(model);
                        Dictionary<string, object> dSU_ = new Dictionary<string, object>();
                        foreach (DataTable table in dSU.Tables)
                        {
                            dSU_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dSU_);
                        #endregion
                        break;
                    case "GetFilter":
                        #region GetFilter
                        var dGF = _otherDI.GetFilterItem(model);
                        Dictionary<string, object> dGF_ = new Dictionary<string, object>();
                        foreach (DataTable table in dGF.Tables)
                        {
                            dGF_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dGF_);
                        #endregion
                        break;
                    case "NewItem":
                        #region NewItem
                        var dNI = _otherDI.GetNewItem(model);
                        Dictionary<string, object> dNI_ = new Dictionary<string, object>();
                        foreach (DataTable table in dNI.Tables)
                        {
                            dNI_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dNI_);
                        #endregion
                        break;
                    case "SetFilter":
                        #region SetFilter
                        var dSF = _otherDI.SetFilterItem(model);
                        Dictionary<string, object> dSF_ = new Dictionary<string, object>();
                        foreach (DataTable table in dSF.Tables)
                        {
                            dSF_.Add(table.TableName, table);
                        }
                        data = JsonHelper.ToJsonStr(dSF_);
                        #endregion
                        break;
                    case "ExecEeport":
                        // ExecEeport and ColseEeport start the summary work on a background task
                        // and return Success with empty data at once; the caller is not told
                        // whether that work succeeded, and its exceptions are not caught in this
                        // method.
                        Task.Factory.StartNew(() =>
                        {
                            _otherDI.ExecEeportSummary();
                        });
                        break;
                    case "ColseEeport":
                        Task.Factory.StartNew(() =>
                        {
                            _otherDI.ColseEeportSummary();
                        });
                        break;
                }

                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(data));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 获取Erp待审核订单
        /// </summary>
        /// <returns></returns>
        public string Wcf_MiniProgramCloudOrder(MPCloudOrderModel req, bool isWcfDuplex = true)
        {
            try
            {
                // Same per-table handling as Wcf_QueryCYCloudOrder. With isWcfDuplex false the
                // dictionary JSON is returned bare without the WCFResult envelope, while errors
                // are wrapped either way.
                var source = _otherDI.MPCloudOrderDataCall(req);
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                var flag = false;
                int index = -1;
                foreach (DataTable table in source.Tables)
                {
                    index++;
                    flag = false;
                    foreach (DataColumn col in table.Columns)
                    {
                        if (col.ColumnName == "resultBool")
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        dataDic.Add(table.TableName, table);
                    }
                    else
                    {
                        CloudOrderFlagModel flagData = ReflectionHelper.DataTableToList<CloudOrderFlagModel>(source.Tables[index]).FirstOrDefault();
                        dataDic.Add(table.TableName, flagData);
                    }
                }
                if (isWcfDuplex)
                {
                    return JsonHelper.ToJsonStr(new WCFResult<string>().Success(JsonHelper.ToJsonStr(dataDic)));
                }
                else
                {
                    return JsonHelper.ToJsonStr(dataDic);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 御商定制消费线可视化数据接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string Wcf_Visualization_Duplex(CallOfflineScreenDTO req, bool isWcfDuplex = true)
        {
            try
            {
                string data = string.Empty;
                // ProductType 1 reads food data and 2 retail data, and only table 0 is returned;
                // any other value answers Success with an empty string.
                if (req.ProductType == 1)
                {
                    var food = _otherDI.VisualizationFoodDataCall(req);
                    if (food != null && food.Tables.Count > 0)
                    {
                        data = JsonHelper.ToJsonStr(food.Tables[0]);
                    }
                }
                if (req.ProductType == 2)
                {
                    var retail = _otherDI.VisualizationRetailDataCall(req);
                    if (retail != null && retail.Tables.Count > 0)
                    {
                        data = JsonHelper.ToJsonStr(retail.Tables[0]);
                    }
                }
                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(data));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        /// <summary>
        /// 供应链角色-订单报表-查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string Wcf_SupplyOrderRepot_Duplex(SupplyRepotModel req, bool isWcfDuplex = true)
        {
            try
            {
                string data = string.Empty;
                // Stock and Sale serialize whatever the data layer returns; any other DataType
                // yields Success with empty data.
                switch (req.DataType)
                {
                    case "Stock":
                        data = JsonHelper.ToJsonStr(_otherDI.GetBranchStock(req));
                        break;
                    case "Sale":
                        data = JsonHelper.ToJsonStr(_otherDI.GetBranchSale(req));
                        break;
                }

                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(data));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ErpErr, ex.Message));
            }
        }

        #region 线上化

        /// <summary>
        /// 历史数据上传云端，先将历史数据同步到中间库，然后上传
        /// </summary>
        public void CateringHistorySync()
        {
            //同步餐饮历史数据
            CateringStockSync();
            // Each sync method catches and logs its own errors, so a failing category does not
            // stop the categories after it.
            CateringVipReportSync();
            CateringVipInfoSync();
            CateringTableInfoSync();
            CateringInOutFlowSync();
            CateringBillSync();
        }

        /// <summary>
        /// Uploads changed food stock rows, branch by branch. Per branch: read the last uploaded
        /// Timestamp for type foodstock, ask CateringDataUpload for up to 100 rows after it
        /// (maxTimestamp comes back as out), skip when the checksum of table 0 equals the one
        /// cached for the branch, otherwise post table 0 with maxTimestamp in the query string and
        /// cache the checksum when the server answers "0000". The next four methods repeat this
        /// with another type, cache prefix and endpoint.
        /// </summary>
        private void CateringStockSync()
        {
            try
            {
                // Branch list read through the cache under a key that CateringVipReportSync uses
                // too, with this lambda as the source and a two-hour expiry. Product "1": null for
                // a sub-branch configuration, otherwise the base service's list for the customer;
                // products "20" and "28": every ERP branch; any other product: only the channel's
                // own branch.
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringStockSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                        else
                        {
                            string url = AppConfigHelper._baseUrl + "/api/base/ClientSync/GetBranchInfoList";
                            var req = new { CustId = _sysLogChannel.custId };
                            return HttpHelper.PostHttp<KmmResult<List<BranchInfoModel>>>(_sysLogChannel, url, req).Item2?.data;
                        }
                    }
                    else if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                // A null or empty list ends the job before the flow service is contacted.
                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    // Each branch has its own try, so an error on one branch is logged and the
                    // loop goes on with the next.
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "foodstock", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        // When the sync-notes call fails or answers another code, the branch is
                        // skipped for this run without a log entry.
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            // A branch with no note or no timestamp starts from an empty string,
                            // which is what the data layer then receives as TimeStamp.
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "foodstock" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            if (ds == null || ds.Tables?.Count < 1) { continue; }
                            string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                            // The checksum is stored per branch under "foodstock_" + BranchId, so
                            // data identical to the last accepted upload is not sent again.
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "foodstock_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            // Posting needs rows and a non-blank maxTimestamp, because that value
                            // is sent in the URL as the timestamp parameter.
                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮库存同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncFoodStock?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                                // Only a "0000" answer caches the checksum; after any other answer
                                // the same rows are read and posted again on the next run.
                                if (m_httpResult.Item2?.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "foodstock_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮库存同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Same flow as CateringStockSync for type vipreport, with cache prefix "vipReport_" and
        /// the SyncVipReport endpoint; it reads its branch list under the same cache key as the
        /// stock job.
        /// </summary>
        private void CateringVipReportSync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringStockSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                        else
                        {
                            string url = AppConfigHelper._baseUrl + "/api/base/ClientSync/GetBranchInfoList";
                            var req = new { CustId = _sysLogChannel.custId };
                            return HttpHelper.PostHttp<KmmResult<List<BranchInfoModel>>>(_sysLogChannel, url, req).Item2?.data;
                        }
                    }
                    else if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "vipreport", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "vipreport" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            if (ds == null || ds.Tables?.Count < 1) { continue; }
                            string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "vipReport_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮会员统计同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncVipReport?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                                if (m_httpResult.Item2?.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "vipReport_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮会员统计同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Same flow for type vipinfo with prefix "vipInfo_". Its own branch key also covers
        /// product "25" with every ERP branch; product "1" gets no list for a sub-branch
        /// configuration and otherwise only the channel's own branch.
        /// </summary>
        private void CateringVipInfoSync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringVipInfoSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28" || _sysLogChannel.productCode == "25")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "vipinfo", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "vipinfo" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            if (ds == null || ds.Tables?.Count < 1) { continue; }
                            string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "vipInfo_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮会员信息同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncVipInfo?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                                if (m_httpResult.Item2?.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "vipInfo_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮会员信息同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Same flow for type tableinfo with prefix "tableInfo_". Here product "1" is excluded for
        /// HQ or single-store configurations, the opposite test to the stock and VIP jobs, so
        /// product 1 uploads table data only from sub-branches, each for its own branch.
        /// </summary>
        private void CateringTableInfoSync()
        {
            try
            {
                // This cache key is also read by CateringBillSync, CateringBill0Sync and
                // CateringXddBill0Sync, whose lambdas differ for product "25"; keep them in step
                // when changing which branches qualify.
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringVipSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28" || _sysLogChannel.productCode == "25")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "tableinfo", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "tableinfo" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            if (ds == null || ds.Tables?.Count < 1) { continue; }
                            string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "tableInfo_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮台位信息同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncTableInfo?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                                if (m_httpResult.Item2?.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "tableInfo_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮台位信息同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Same flow for type inoutflow with prefix "inoutflow_". Product "25" gets no branches at
        /// all, and product "1" skips HQ or single-store configurations as in
        /// CateringTableInfoSync.
        /// </summary>
        private void CateringInOutFlowSync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringInOutSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    else if (_sysLogChannel.productCode == "25")
                    {
                        return null;
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "inoutflow", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "inoutflow" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            if (ds == null || ds.Tables?.Count < 1) { continue; }
                            string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "inoutflow_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮出入款同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncInoutFlow?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                                if (m_httpResult.Item2?.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "inoutflow_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮出入款同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Uploads bills as three linked tables in order: bill headers, bill lines, payments. The
        /// checksum covers all three tables and is cached only after the payment table was accepted
        /// and a fresh sync note carried a timestamp.
        /// </summary>
        private void CateringBillSync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringVipSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
                        var req = new { CustId = _sysLogChannel.custId, Type = "foodbill", BranchNo = item.BranchId };
                        var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                        if (httpResult.Item1 && httpResult.Item2.code == "0000")
                        {
                            string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                            string maxTimestamp = null;
                            var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, BranchNo = item.BranchId, Type = "bill" };
                            var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                            // Fewer than three tables skips the branch, because the checksum and
                            // the three posts index tables 0 to 2.
                            if (ds == null || ds.Tables?.Count < 3) { continue; }
                            string val = DataMd5Helper.CalCombineVal(ds.Tables[0], ds.Tables[1], ds.Tables[2]);
                            var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "foodbill_" + item.BranchId);
                            if (val == oldRowVersion)
                            {
                                continue;
                            }

                            // Runs after the checksum check and before the bill posts, with the
                            // old Timestamp and the new maxTimestamp as its time range. If it
                            // throws, the branch's catch logs the error and no bill table is
                            // posted this run.
                            DataUploadByXddBill(item.BranchId, Timestamp, maxTimestamp);

                            // checkTable3 lets the chain go on past an empty table: it turns true
                            // when table 0, 1 or 2 has no rows and is not reset within the branch.
                            // Example: table 0 empty → no header post, checkTable3 true → lines
                            // posted whatever the header result, and payments are then considered
                            // as well.
                            bool checkTable3 = false;
                            Tuple<bool, KmmResult<string>> tb1_httpResult = null;
                            Tuple<bool, KmmResult<string>> tb2_httpResult = null;
                            Tuple<bool, KmmResult<string>> tb3_httpResult = null;
                            if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮bill同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncFoodBill?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                tb1_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮bill同步", $"待上传数据0");
                                checkTable3 = true;
                            }

                            // The next table is posted only when the previous post answered "0000"
                            // or an earlier table was empty, and only with a non-blank
                            // maxTimestamp.
                            if (((tb1_httpResult?.Item2 != null && tb1_httpResult.Item2?.code == "0000") || checkTable3) && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                if (ds.Tables[1]?.Rows?.Count > 0)
                                {
                                    SysLogHelper.Info(_sysLogChannel, "餐饮bills同步", $"待上传数据{ds.Tables[1].Rows.Count}");
                                    string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncFoodBills?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                    tb2_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[1]);
                                }
                                else
                                {
                                    SysLogHelper.Info(_sysLogChannel, "餐饮bills同步", $"待上传数据0");
                                    checkTable3 = true;
                                }
                            }

                            if (((tb2_httpResult?.Item2 != null && tb2_httpResult.Item2?.code == "0000") || checkTable3) && maxTimestamp != null && maxTimestamp.Trim() != "")
                            {
                                if (ds.Tables[2]?.Rows?.Count > 0)
                                {
                                    SysLogHelper.Info(_sysLogChannel, "餐饮billpay同步", $"待上传数据{ds.Tables[2].Rows.Count}");
                                    string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncBillPay?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                    tb3_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[2]);
                                }
                                else
                                {
                                    SysLogHelper.Info(_sysLogChannel, "餐饮billpay同步", $"待上传数据0");
                                    checkTable3 = true;
                                }
                            }

                            // Success of the payment post completes the round: the sync note is
                            // read again and, if it now has a timestamp, that value is written to
                            // the ERP through InsertUpdateRowVersionTimestamp and the checksum is
                            // cached. If the payment table was empty, tb3_httpResult stays null,
                            // nothing is cached and the same data is checked again next run.
                            if (tb3_httpResult?.Item2?.code == "0000")
                            {
                                httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                                if (httpResult != null && httpResult.Item1 && httpResult.Item2.code == "0000")
                                {
                                    if (!string.IsNullOrEmpty(httpResult.Item2.data?.Timestamp))
                                    {
                                        _otherDI.InsertUpdateRowVersionTimestamp(item.BranchId, httpResult.Item2.data.Timestamp);
                                        CacheHelper.Set(_sysLogChannel, "foodbill_" + item.BranchId, val);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Uploads business report rows (table 0) and delivery statistics (table 1) of type xddbill
        /// between startTime and endTime, starting after the timestamp noted under businessreport.
        /// No checksum is kept here and the post answers are not examined, so this runs each time
        /// CateringBillSync finds changed bill data.
        /// </summary>
        private void DataUploadByXddBill(string branchNo, string startTime, string endTime)
        {
            string url = AppConfigHelper._flowUrl + "/api/flow/CustSync/GetCustSyncNotes";
            var req = new { CustId = _sysLogChannel.custId, Type = "businessreport", BranchNo = branchNo };
            var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
            if (httpResult.Item1 && httpResult.Item2.code == "0000")
            {
                string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                string maxTimestamp = null;
                var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, TimeStamp = Timestamp, TimeBegin = startTime, TimeEnd = endTime, BranchNo = branchNo, Type = "xddbill" };
                var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                // Fewer than two tables throws, which CateringBillSync's per-branch catch logs;
                // both posts below index tables 0 and 1.
                if (ds == null || ds.Tables?.Count < 2)
                {
                    throw new Exception("xddbill类型的数据返回结果集异常");
                }
                if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                {
                    SysLogHelper.Info(_sysLogChannel, "餐饮历史营业日报同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                    string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncBusinessReport?custId={_sysLogChannel.custId}&branchNo={branchNo}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                    HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);
                }
                else
                {
                    SysLogHelper.Info(_sysLogChannel, "餐饮历史营业日报同步", $"待上传数据0");
                }

                if (ds.Tables[1]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "")
                {
                    SysLogHelper.Info(_sysLogChannel, "餐饮历史外卖统计同步", $"待上传数据{ds.Tables[1].Rows.Count}");
                    string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncXddBill?custId={_sysLogChannel.custId}&branchNo={branchNo}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                    HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[1]);
                }
                else
                {
                    SysLogHelper.Info(_sysLogChannel, "餐饮历史外卖统计同步", $"待上传数据0");
                }
            }
        }

        /// <summary>
        /// 历史数据实时
        /// </summary>
        public void CateringRealSync()
        {
            // Both methods read types bill0 and xddbill0 without a sync-note timestamp and avoid
            // repeat uploads only through cached checksums.
            CateringBill0Sync();
            CateringXddBill0Sync();
        }

        /// <summary>
        /// Works like CateringBillSync without the sync-note steps: the three tables go to the "0"
        /// endpoints as compressed UTF-8 JSON, and the combined checksum under "foodbill0_" is
        /// cached once the payment post answers "0000". maxTimestamp is put in the URL as returned,
        /// even when blank.
        /// </summary>
        private void CateringBill0Sync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringVipSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28" || _sysLogChannel.productCode == "25")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string maxTimestamp = null;
                        var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, BranchNo = item.BranchId, Type = "bill0" };
                        var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                        // Fewer than three tables skips the branch, since the checksum and the
                        // three posts use tables 0 to 2.
                        if (ds == null || ds.Tables?.Count < 3) { continue; }
                        string val = DataMd5Helper.CalCombineVal(ds.Tables[0], ds.Tables[1], ds.Tables[2]);
                        var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "foodbill0_" + item.BranchId);
                        if (val == oldRowVersion)
                        {
                            continue;
                        }

                        bool checkTable3 = false;
                        Tuple<bool, KmmResult<string>> tb1_httpResult = null;
                        Tuple<bool, KmmResult<string>> tb2_httpResult = null;
                        Tuple<bool, KmmResult<string>> tb3_httpResult = null;
                        if (ds.Tables[0]?.Rows?.Count > 0)
                        {
                            SysLogHelper.Info(_sysLogChannel, "餐饮bill0同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                            string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncFoodBill0?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                            // CompressedPostHttp returns the raw response text; a successful call
                            // with a non-blank body is parsed into a KmmResult so the "0000" check
                            // below works as it does for PostHttp.
                            var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[0]), "UTF-8");
                            if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                            {
                                tb1_httpResult = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                            }
                        }
                        else
                        {
                            SysLogHelper.Info(_sysLogChannel, "餐饮bill0同步", $"待上传数据0");
                            checkTable3 = true;
                        }

                        if ((tb1_httpResult?.Item2 != null && tb1_httpResult.Item2?.code == "0000") || checkTable3)
                        {
                            if (ds.Tables[1]?.Rows?.Count > 0)
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮bills0同步", $"待上传数据{ds.Tables[1].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncFoodBills0?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[1]), "UTF-8");
                                if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                                {
                                    tb2_httpResult = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮bills0同步", $"待上传数据0");
                                checkTable3 = true;
                            }
                        }

                        if ((tb2_httpResult?.Item2 != null && tb2_httpResult.Item2?.code == "0000") || checkTable3)
                        {
                            if (ds.Tables[2]?.Rows?.Count > 0)
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮billpay0同步", $"待上传数据{ds.Tables[2].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncBillPay0?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[2]), "UTF-8");
                                if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                                {
                                    tb3_httpResult = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮billpay0同步", $"待上传数据0");
                                checkTable3 = true;
                            }
                        }

                        // As in CateringBillSync, an empty payment table leaves tb3_httpResult
                        // null, so the checksum is not cached and the data is examined again next
                        // run.
                        if (tb3_httpResult?.Item2?.code == "0000")
                        {
                            CacheHelper.Set(_sysLogChannel, "foodbill0_" + item.BranchId, val);
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// Two independent uploads with separate checksums: table 0 as business report (plain post,
        /// key "businessReport0_") and table 1 as delivery bills (compressed post, key
        /// "xddbill0_"). A change in one table does not resend the other.
        /// </summary>
        private void CateringXddBill0Sync()
        {
            try
            {
                var branchs = CacheHelper.Get<List<BranchInfoModel>>(_sysLogChannel, "CateringVipSyncBranchs", () =>
                {
                    if (_sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "28" || _sysLogChannel.productCode == "25")
                    {
                        return _otherDI.GetErpAllBranchs();
                    }
                    else if (_sysLogChannel.productCode == "1")
                    {
                        if (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType)) { return null; }
                    }
                    return new List<BranchInfoModel> { new BranchInfoModel { BranchId = _sysLogChannel.branchNo } };
                }, DateTime.Now.AddHours(2));

                if (branchs == null || branchs.Count() <= 0) { return; }

                foreach (var item in branchs)
                {
                    try
                    {
                        string maxTimestamp = null;
                        var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 100, BranchNo = item.BranchId, Type = "xddbill0" };
                        var ds = _otherDI.CateringDataUpload(dataReq, out maxTimestamp);
                        // Both tables are indexed below, so fewer than two skips the branch.
                        if (ds == null || ds.Tables?.Count < 2) { continue; }

                        Tuple<bool, KmmResult<string>> tb1_httpResult = null;
                        Tuple<bool, KmmResult<string>> tb2_httpResult = null;

                        string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                        var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "businessReport0_" + item.BranchId);
                        if (val != oldRowVersion)
                        {
                            if (ds.Tables[0]?.Rows?.Count > 0)
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮businessReport0同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncBusinessReport0?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                tb1_httpResult = HttpHelper.PostHttp<KmmResult<string>>(_sysLogChannel, postUrl, ds.Tables[0]);

                                // PostHttp returns a typed result; Item2 is read only after Item1
                                // is true, and the checksum is cached only on "0000".
                                if (tb1_httpResult.Item1 && tb1_httpResult.Item2.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "businessReport0_" + item.BranchId, val);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮businessReport0同步", $"待上传数据0");
                            }
                        }

                        string val1 = DataMd5Helper.CalCheckVal(ds.Tables[1]);
                        var oldRowVersion1 = CacheHelper.Get<string>(_sysLogChannel, "xddbill0_" + item.BranchId);
                        if (val1 != oldRowVersion1)
                        {
                            if (ds.Tables[1]?.Rows?.Count > 0)
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮xddbill0同步", $"待上传数据{ds.Tables[1].Rows.Count}");
                                string postUrl = AppConfigHelper._flowUrl + $"/api/flow/DataSync/SyncXddBill0?custId={_sysLogChannel.custId}&branchNo={item.BranchId}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                                var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[1]), "UTF-8");
                                if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                                {
                                    tb2_httpResult = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                                }

                                // The checksum for table 1 is cached only when the compressed post
                                // returned a parsable body with code "0000".
                                if (tb2_httpResult != null && tb2_httpResult.Item1 && tb2_httpResult.Item2.code == "0000")
                                {
                                    CacheHelper.Set(_sysLogChannel, "xddbill0_" + item.BranchId, val1);
                                }
                            }
                            else
                            {
                                SysLogHelper.Info(_sysLogChannel, "餐饮xddbill0同步", $"待上传数据0");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        #endregion

        #region 门店表数据同步
        /// <summary>
        /// 总部版本，将ERP中的门店表数据同步到BI中
        /// </summary>
        public void BranchSync()
        {
            try
            {
                // Pushes ERP branch records to the customer configuration service, but only when
                // the whole list changed since the last run and, within that, only for branches
                // whose own record changed.
                List<BranchInfoModel> Branchs = _otherDI.GetErpAllBranchs();

                if (Branchs == null || Branchs.Count() <= 0) { return; }

                // The whole-list checksum is kept both in the cache and in a per-channel file
                // under CustConfig, so after a restart empties the cache the last synced list is
                // still known.
                string md5File = FileHelper.GetCurrentServicePath("CustConfig/custBranchs" + _sysLogChannel.Channel + ".cache");
                string val = DataMd5Helper.CalCheckVal(Branchs);
                var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "custBranchs");
                if (string.IsNullOrWhiteSpace(oldRowVersion))
                {
                    FileHelper.CheckOrCreateDirectory(md5File);
                    oldRowVersion = FileHelper.ReadAllTextDefault(md5File);
                }

                // A blank stored value never matches, so the first run on a channel always syncs.
                if (!string.IsNullOrWhiteSpace(oldRowVersion) && val == oldRowVersion)
                {
                    return;
                }
                else
                {
                    //ERP门店信息有变才需要更新Cache
                    CustConfigModel cce = CustConfigHelper.GetCustConfig(_sysLogChannel).Item1;
                    foreach (var item in Branchs)
                    {
                        // HQ and single-store branches are not sent; only the other branch types
                        // are pushed.
                        if (BranchType.IsBranchTypeHQOrSingle(item.BranchType)) { continue; }

                        // ContactPhone and the customer mobile are cut to their first 15
                        // characters, so a 16-character value loses its last one. SynStatus is
                        // always 1 and OperSource is HQBrSync.
                        var data = new CustBranchInfo
                        {
                            BranchInfo = new BranchInfo
                            {
                                CustId = cce.CustId,
                                BranchId = item.BranchId?.Trim(),
                                BranchName = item.BranchName,
                                BranchType = item.BranchType,
                                ContactPhone = item.ContactPhone?.Length > 15 ? item.ContactPhone.Substring(0, 15) : item.ContactPhone,
                                BranchAddress = item.BranchAddress,
                                BranchDescription = item.BranchDescription,
                                OrganNo = cce.OrganNo,
                                SynStatus = 1,
                                Status = item.BranchStatus.ToString()
                            },
                            CustInfo = new CustInfo
                            {
                                CustId = cce.CustId,
                                Token = string.IsNullOrWhiteSpace(cce.Token) ? null : cce.Token,
                                OrganNo = cce.OrganNo,
                                CustName = cce.CustName,
                                Contact = cce.Contacter,
                                ContactPhone = cce.Mobile?.Length > 15 ? cce.Mobile.Substring(0, 15) : cce.Mobile,
                                ProductId = cce.ProductCode,
                                ProductIdExt = cce.ProductCodeExt
                            },
                            OperSource = "HQBrSync"
                        };

                        // The ",list," test matches whole codes: productCode "2" searches ",2,"
                        // which is found, while "20" searches ",20," which is not in ",2,27,24,".
                        // Products 2, 27 and 24 use the branch's own id as ChannelValue unless its
                        // ErpBranchType is "4".
                        if (",2,27,24,".Contains("," + _sysLogChannel.productCode + ",") && item.ErpBranchType != "4")
                        {
                            data.BranchInfo.ChannelValue = item.BranchId?.Trim();
                        }

                        // Evaluated after the rule above, so for products 20 and 28 and the WX
                        // series ChannelValue is the channel's branch number for every branch,
                        // replacing any value set above.
                        if (",20,28,".Contains("," + _sysLogChannel.productCode + ",") || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                        {
                            data.BranchInfo.ChannelValue = _sysLogChannel.branchNo;
                        }

                        // The per-branch checksum is computed before SerialNo is set, so the new
                        // GUID does not make every record look changed.
                        string itemVal = DataMd5Helper.CalCheckVal(data);
                        var itemOldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "custBranch_" + item.BranchId);
                        if (!(itemVal == itemOldRowVersion))
                        {
                            data.BranchInfo.SerialNo = Guid.NewGuid().ToString();
                            // A branch's checksum is cached only when the service answers "0000"
                            // with ResVal true; any other branch is sent again on a later run that
                            // gets past the whole-list check.
                            var details = CustConfigHelper.SetCustBranchInfo(data, _sysLogChannel);
                            if (details.code == "0000" && details.data.ResVal)
                            {
                                CacheHelper.Set(_sysLogChannel, "custBranch_" + item.BranchId, itemVal);
                            }
                        }
                    }
                    // The whole-list checksum is saved after the loop whatever the per-branch
                    // outcomes were; while it matches the ERP list, the method returns at the
                    // early check.
                    CacheHelper.Set(_sysLogChannel, "custBranchs", val);
                    FileHelper.WriteFile(md5File, val);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        #endregion

        #region 总部版本汇总接口

        /// <summary>
        /// Starts OtherDI.BossSummary on a background task and returns "success" at once. The cache
        /// flag RunBossSummary turns away a second start while one is running; the task removes it
        /// when done, and its 20-minute expiry clears it if the task never reaches that line.
        /// </summary>
        public string BossSummary(string date)
        {
            var g = new WCFResult<string>();

            try
            {
                if (CacheHelper.Get<bool>(_sysLogChannel, "RunBossSummary"))
                {
                    return JsonHelper.ToJsonStr(g.Error(KmWCFError.BusinessErr, "助手正在执行汇总"));
                }
                CacheHelper.Set(_sysLogChannel, "RunBossSummary", true, DateTime.Now.AddMinutes(20));
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        _otherDI.BossSummary();
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                    // Runs after success or failure, because the catch above logs the error
                    // without rethrowing.
                    CacheHelper.Remove(_sysLogChannel, "RunBossSummary");
                });
                return JsonHelper.ToJsonStr(g.Success("success"));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(g.Error(KmWCFError.BusinessErr, ex.Message));
            }
        }

        #endregion

        #region 商品零售（库存接口把Erp门店库存信息同步到中间库基础表）

        /// <summary>
        /// 商品零售自动同步任务
        /// </summary>
        public void RetailHistorySync()
        {
            // Stock is synced for every retail product; the second stock upload runs only for
            // codes 2, 27, 5, 24 and 6, matched as whole codes between commas.
            ItemStockSync();
            if (",2,27,5,24,6,".Contains("," + _sysLogChannel.productCode + ","))
            {
                ItemStockLySync();
            }
        }

        /// <summary>
        /// Retail version of the catering pattern for the channel's own branch only: retail flow
        /// service, up to 999 rows of type ItemStock, one cache key "itemstock", and a compressed
        /// post whose text answer is parsed for code "0000".
        /// </summary>
        private void ItemStockSync()
        {
            try
            {
                string url = AppConfigHelper._retailFlowUrl + "/api/RetailFlow/CustSync/GetCustSyncNotes";
                var req = new { CustId = _sysLogChannel.custId, Type = "itemstock", BranchNo = _sysLogChannel.branchNo };
                var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                if (httpResult.Item1 && httpResult.Item2.code == "0000")
                {
                    string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                    string maxTimestamp = null;
                    var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 999, TimeStamp = Timestamp, Type = "ItemStock" };
                    var ds = _otherDI.RetailDataUpload(dataReq, out maxTimestamp);
                    if (ds == null || ds.Tables?.Count < 1) { return; }
                    string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                    var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "itemstock");
                    if (val == oldRowVersion)
                    {
                        return;
                    }

                    // Also requires maxTimestamp to differ from the stored Timestamp, so a read
                    // that brings no newer timestamp is not uploaded. Example: stored T1 and
                    // returned T1 → logged as zero rows, nothing posted.
                    if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "" && Timestamp != maxTimestamp)
                    {
                        SysLogHelper.Info(_sysLogChannel, "零售库存同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                        string postUrl = AppConfigHelper._retailFlowUrl + $"/api/RetailFlow/DataSync/SyncItemStock?custId={_sysLogChannel.custId}&branchNo={_sysLogChannel.branchNo}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                        var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[0]), "UTF-8");
                        if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                        {
                            var r = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                            if (r.Item2?.code == "0000")
                            {
                                CacheHelper.Set(_sysLogChannel, "itemstock", val);
                            }
                        }
                    }
                    else
                    {
                        SysLogHelper.Info(_sysLogChannel, "零售库存同步", $"待上传数据0");
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// Same as ItemStockSync for type ItemStockLy, with cache key "itemstockly" and the
        /// SyncItemStockLy endpoint.
        /// </summary>
        private void ItemStockLySync()
        {
            try
            {
                string url = AppConfigHelper._retailFlowUrl + "/api/RetailFlow/CustSync/GetCustSyncNotes";
                var req = new { CustId = _sysLogChannel.custId, Type = "itemstockly", BranchNo = _sysLogChannel.branchNo };
                var httpResult = HttpHelper.PostHttp<KmmResult<custsyncnotes>>(_sysLogChannel, url, req);
                if (httpResult.Item1 && httpResult.Item2.code == "0000")
                {
                    string Timestamp = (httpResult.Item2.data == null || httpResult.Item2.data.Timestamp == null) ? string.Empty : httpResult.Item2.data.Timestamp.Trim();
                    string maxTimestamp = null;
                    var dataReq = new DataUploadModel { CustId = _sysLogChannel.custId, Size = 999, TimeStamp = Timestamp, Type = "ItemStockLy" };
                    var ds = _otherDI.RetailDataUpload(dataReq, out maxTimestamp);
                    if (ds == null || ds.Tables?.Count < 1) { return; }
                    string val = DataMd5Helper.CalCheckVal(ds.Tables[0]);
                    var oldRowVersion = CacheHelper.Get<string>(_sysLogChannel, "itemstockly");
                    if (val == oldRowVersion)
                    {
                        return;
                    }

                    if (ds.Tables[0]?.Rows?.Count > 0 && maxTimestamp != null && maxTimestamp.Trim() != "" && Timestamp != maxTimestamp)
                    {
                        SysLogHelper.Info(_sysLogChannel, "零售库存Ly同步", $"待上传数据{ds.Tables[0].Rows.Count}");
                        string postUrl = AppConfigHelper._retailFlowUrl + $"/api/RetailFlow/DataSync/SyncItemStockLy?custId={_sysLogChannel.custId}&branchNo={_sysLogChannel.branchNo}&productionType={_sysLogChannel.productCode}&timestamp={maxTimestamp}";
                        var m_httpResult = HttpHelper.CompressedPostHttp(_sysLogChannel, postUrl, JsonHelper.ToJsonStr(ds.Tables[0]), "UTF-8");
                        if (m_httpResult.Item1 && !string.IsNullOrWhiteSpace(m_httpResult.Item2))
                        {
                            var r = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(m_httpResult.Item2));
                            if (r.Item2?.code == "0000")
                            {
                                CacheHelper.Set(_sysLogChannel, "itemstockly", val);
                            }
                        }
                    }
                    else
                    {
                        SysLogHelper.Info(_sysLogChannel, "零售库存Ly同步", $"待上传数据0");
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        #endregion

        //大屏汇总
        public void BigScreenSummary()
        {
        }

        #region 待处理的供应订单

        public void SupplyOrderSync()
        {
            try
            {
                // Pending supply documents are read from the ERP before the supplier accounts are
                // fetched.
                List<DealOrderModel> list = _otherDI.GetSupplyOrderUnDealList();
                // Fetches supplier accounts with rolesId "2" for the customer; if this call fails,
                // no pending row is uploaded or deleted this run.
                var accList2 = HttpHelper.PostHttp<KmmResult<List<userinfo>>>(_sysLogChannel,
                    AppConfigHelper._supplyUrl + "/api/base/CloudSupply/GetSupplyListByCust",
                    new { custId = _sysLogChannel.custId, rolesId = "2" });
                if (accList2.Item1 && accList2.Item2 != null && accList2.Item2.IsOk)
                {
                    // Accounts whose EndTime date is before today are dropped; an account ending
                    // today still counts.
                    var accList = accList2.Item2.data?.Where(a => a.EndTime.Date >= DateTime.Now.Date).ToList();
                    if (accList != null && accList.Count > 0)
                    {
                        // SupplyOrder and SupplyIn have their own handlers, and every other Type
                        // value is treated as a return.
                        foreach (var item in list)
                        {
                            KmmResult<string> result = null;
                            if (item.Type == "SupplyOrder")
                            {
                                result = SupplyOrderOrder(item.OrderId, accList);
                            }
                            else if (item.Type == "SupplyIn")
                            {
                                result = SupplyOrderIn(item.OrderId, accList);
                            }
                            else
                            {
                                result = SupplyOrderReturn(item.OrderId, accList);
                            }
                            // The pending row is deleted only on "0000"; otherwise it stays for
                            // the next run.
                            if (result?.code == "0000")
                            {
                                _otherDI.DeleteSupplyOrderUnDeal(item.Id);
                            }
                        }
                    }
                    else
                    {
                        // With no current supplier account, every pending row is deleted without
                        // uploading.
                        foreach (var item in list)
                        {
                            _otherDI.DeleteSupplyOrderUnDeal(item.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// Loads the order with its masters in table 0 and details in table 1, and posts each
        /// master with its details to the supply service, returning the last response.
        /// </summary>
        private KmmResult<string> SupplyOrderOrder(string orderId, List<userinfo> list)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                var ds = _otherDI.SupplyOrderDataUpload("SupplyOrder", _sysLogChannel.custId, orderId);
                if (ds != null && ds.Tables != null && ds.Tables.Count >= 2)
                {
                    List<supplyordermaster> masterList = ReflectionHelper.DataTableToList<supplyordermaster>(ds.Tables[0]);
                    List<supplyorderdetail> detailList = ReflectionHelper.DataTableToList<supplyorderdetail>(ds.Tables[1]);
                    if (masterList != null && masterList.Count >= 1)
                    {
                        //再次校验订单的合法性
                        if (list.Select(a => a.UserNo.Trim()).Contains(masterList[0].SupNo.Trim()))
                        {
                            // Only the first master's SupNo was checked against the accounts;
                            // every master in the set is then posted.
                            foreach (var master in masterList)
                            {
                                SupplyOrderDataUploadReq req = new SupplyOrderDataUploadReq();
                                req.Type = "SupplyOrder";
                                req.OrderMaster = master;
                                // Details are matched to the master by OrderId and BranchNo; when
                                // none match, the full detail list is sent instead.
                                req.OrderDetail = detailList.Where(a => a.OrderId == master.OrderId && a.BranchNo == master.BranchNo).ToList() ?? detailList;
                                if(req.OrderDetail==null||req.OrderDetail.Count==0)
                                {
                                    req.OrderDetail = detailList;
                                }
                                string url = AppConfigHelper._supplyUrl + "/api/CloudSupply/SyncOrder/SyncSupplyOrder";
                                var json = HttpHelper.PostHttp(_sysLogChannel, url, JsonHelper.ToJsonStr(req), "UTF-8");
                                if (json.Item1)
                                {
                                    result = JsonHelper.ToJsonT<KmmResult<string>>(json.Item2);
                                }
                                else
                                {
                                    // A transport failure throws; the catch logs it and the method
                                    // returns whatever result holds, which is the previous
                                    // master's response or the initial empty result.
                                    throw new Exception(json.Item2);
                                }
                            }
                            return result;
                        }
                    }

                    // Reached when there is no master row or its supplier is not among the current
                    // accounts; the result is marked Success with "empty".
                    result.Success("empty");
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            // With fewer than two tables the untouched new KmmResult is returned.
            return result;
        }

        /// <summary>
        /// Same as SupplyOrderOrder for receipts: the first master row and all detail rows are
        /// posted in one request with Type SupplyIn.
        /// </summary>
        private KmmResult<string> SupplyOrderIn(string orderId, List<userinfo> list)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                var ds = _otherDI.SupplyOrderDataUpload("SupplyIn", _sysLogChannel.custId, orderId);
                if (ds != null && ds.Tables != null && ds.Tables.Count >= 2)
                {
                    var master = ReflectionHelper.DataTableToList<supplyinmaster>(ds.Tables[0])?.FirstOrDefault();
                    List<supplyindetail> detailList = ReflectionHelper.DataTableToList<supplyindetail>(ds.Tables[1]);
                    if (master != null)
                    {
                        //再次校验订单的合法性
                        if (list.Select(a => a.UserNo.Trim()).Contains(master.SupNo.Trim()))
                        {
                            SupplyOrderDataUploadReq req = new SupplyOrderDataUploadReq();
                            req.Type = "SupplyIn";
                            req.InMaster = master;
                            req.InDetail = detailList;
                            string url = AppConfigHelper._supplyUrl + "/api/CloudSupply/SyncOrder/SyncSupplyOrder";
                            var json = HttpHelper.PostHttp(_sysLogChannel, url, JsonHelper.ToJsonStr(req), "UTF-8");
                            if (json.Item1)
                            {
                                result = JsonHelper.ToJsonT<KmmResult<string>>(json.Item2);
                                return result;
                            }
                            else
                            {
                                throw new Exception(json.Item2);
                            }
                        }
                    }

                    result.Success("empty");
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return result;
        }

        /// <summary>
        /// Same as SupplyOrderIn for returns: the first master row and all detail rows are posted
        /// in one request with Type SupplyReturn.
        /// </summary>
        private KmmResult<string> SupplyOrderReturn(string orderId, List<userinfo> list)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                var ds = _otherDI.SupplyOrderDataUpload("SupplyReturn", _sysLogChannel.custId, orderId);
                if (ds != null && ds.Tables != null && ds.Tables.Count >= 2)
                {
                    var master = ReflectionHelper.DataTableToList<supplyreturnmaster>(ds.Tables[0])?.FirstOrDefault();
                    List<supplyreturndetail> detailList = ReflectionHelper.DataTableToList<supplyreturndetail>(ds.Tables[1]);
                    if (master != null)
                    {
                        //再次校验订单的合法性
                        if (list.Select(a => a.UserNo.Trim()).Contains(master.SupNo.Trim()))
                        {
                            SupplyOrderDataUploadReq req = new SupplyOrderDataUploadReq();
                            req.Type = "SupplyReturn";
                            req.ReturnMaster = master;
                            req.ReturnDetail = detailList;
                            string url = AppConfigHelper._supplyUrl + "/api/CloudSupply/SyncOrder/SyncSupplyOrder";
                            var json = HttpHelper.PostHttp(_sysLogChannel, url, JsonHelper.ToJsonStr(req), "UTF-8");
                            if (json.Item1)
                            {
                                result = JsonHelper.ToJsonT<KmmResult<string>>(json.Item2);
                                return result;
                            }
                            else
                            {
                                throw new Exception(json.Item2);
                            }
                        }
                    }

                    result.Success("empty");
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return result;
        }

        #endregion

        #region 待处理的消息

        public void SendMessage()
        {
            try
            {
                // Queued template messages are pushed one by one, and each is deleted after its
                // push so it is not sent again.
                var msgList = _otherDI.GetMsgToTemplateList();
                if (msgList != null && msgList.Count > 0)
                {
                    var msgUrl = AppConfigHelper._erpUrl + "/api/ERPApi/MessagePush/OutMessagePush";
                    foreach (var msg in msgList)
                    {
                        // A message without an OpenID is skipped and stays in the queue.
                        if (string.IsNullOrWhiteSpace(msg.OpenID))
                        {
                            continue;
                        }

                        var msgReq = new { custId = _sysLogChannel.custId, openIds = msg.OpenID, first = msg.msg_first, keyword1 = msg.msg_keyword1, keyword2 = msg.msg_keyword2, remark = msg.msg_remark, isAll = true };
                        var msgStr = JsonHelper.ToJsonStr(msgReq);
                        var json = HttpHelper.PostHttp(_sysLogChannel, msgUrl, msgStr, "UTF-8");
                        // Deletion depends only on the transport succeeding; the response body is
                        // not parsed.
                        if (json.Item1)
                        {
                            _otherDI.DeleteMsgToTemplate(msg.MsgID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an error the message text is handed to TryDeleteErrorTrigger before logging;
                // a failure there is logged separately, so the original error is still logged.
                try
                {
                    _otherDI.TryDeleteErrorTrigger(ex.Message);
                }
                catch (Exception ex1)
                {
                    SysLogHelper.Error(_sysLogChannel, ex1);
                }
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        #endregion

        #region 待处理的供应订单之消息
        public void SendOrderMessage()
        {
            try
            {
                // Each queued order message gets status 2 when its Memo is blank or its JSON lacks
                // SupNo, BranchNo or BranchName, and otherwise 1 or 2 according to whether the
                // push reported success.
                var list = _otherDI.GetOrderMessage();
                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        if (string.IsNullOrWhiteSpace(item.Memo))
                        {
                            SysLogHelper.Error(_sysLogChannel, "SendOrderMessage", "订单信息不完整");
                            _otherDI.SetOrderMessageStatus(item.Id, 2);
                            continue;
                        }

                        OrderInfo orderInfo = JsonHelper.ToJsonT<OrderInfo>(item.Memo);
                        if (orderInfo == null || string.IsNullOrWhiteSpace(orderInfo.SupNo) ||
                            string.IsNullOrWhiteSpace(orderInfo.BranchNo) || string.IsNullOrWhiteSpace(orderInfo.BranchName))
                        {
                            SysLogHelper.Error(_sysLogChannel, "SendOrderMessage", "订单信息不完整");
                            _otherDI.SetOrderMessageStatus(item.Id, 2);
                            continue;
                        }

                        // Amount and quantity use format "0.##": 12.5 → "12.5", 3 → "3", 1.239 →
                        // "1.24". A blank GBranchNo is sent as an empty string.
                        var data = new MaPrApprovePurchaseOrderReq()
                        {
                            OrderType = item.Type,
                            BranchId = orderInfo.BranchNo,
                            BranchName = orderInfo.BranchName,
                            SupNo = orderInfo.SupNo,
                            SheetNo = item.OrderId,
                            TotalAmt = orderInfo.Amt.ToString("0.##"),
                            RowQty = orderInfo.Qty.ToString("0.##"),
                            SaleWay = orderInfo.SaleWay,
                            ApproveFlag = orderInfo.ApproveFlag,
                            GBranchNo = !string.IsNullOrWhiteSpace(orderInfo.GBranchNo)?orderInfo.GBranchNo:""
                        };

                        var res = SendOrderMessage(data);
                        // Status 1 marks a push whose helper reported success, 2 a failed one.
                        _otherDI.SetOrderMessageStatus(item.Id, res.Item1 ? 1 : 2);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// Builds the message text from OrderType and posts it with a token. PO, AC and PZ/DO each
        /// get a title and remark; any other type sends empty ones.
        /// </summary>
        public Tuple<bool, string> SendOrderMessage(MaPrApprovePurchaseOrderReq req)
        {
            try
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MPYouCai/TryMessagePush";

                string title = string.Empty;
                string remark = string.Empty;

                switch (req.OrderType)
                {
                    case "PO":
                        title = $"您好，您有来自【{req.BranchName}】的采购订单，请处理";
                        remark = $"采购订货\n订单编号：{req.SheetNo}\n订单金额：{req.TotalAmt}\n订单数量：{req.RowQty}";
                        break;
                    case "AC":
                        title = $"您好，您有来自【{req.BranchName}】的结算单，请处理";
                        remark = $"结算单\n结算单号：{req.SheetNo}";
                        break;
                    case "PZ":
                    case "DO":
                        title = $"您好，您有来自【{req.BranchName}】的直配订单，请处理";
                        remark = $"直配订货\n订单编号：{req.SheetNo}\n订单金额：{req.TotalAmt}\n订单数量：{req.RowQty}";
                        break;
                }

                // keyword2 uses the full date/time pattern "F" of the current culture, and the
                // customer id is sent both as custId and custCode.
                var obj = new
                {
                    custId = _sysLogChannel.custId,
                    BranchId = req.BranchId,
                    SheetNo = req.SheetNo,
                    SupNo = req.SupNo,
                    SaleWay = req.SaleWay,
                    ApproveFlag = req.ApproveFlag,
                    custCode = _sysLogChannel.custId,
                    FlowId = "TEMPLATE_ID_HERE",
                    zero = "0",
                    test = "test",
                    frist = title,
                    keyword1 = remark,
                    keyword2 = DateTime.Now.ToString("F"),
                    remark = "",
                    GBranchNo = req.GBranchNo,
                    OrderType=req.OrderType,
                };
                // Returns the helper's success flag and response text; an exception becomes
                // (false, message).
                return HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(obj));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return Tuple.Create<bool, string>(false, ex.Message);
            }
        }
        #endregion

        public void CurrencyReportProgressBarSync()
        {
        }

        #region 中间件

        /// <summary>
        /// 中间件日常任务
        /// </summary>
        public void MiddlewareDailyTask()
        {
            #region 升级中间件
            // Steps run in this order on every call, and each decides through its own static field
            // or date file whether there is work. UpgradeMiddlewareByJob and OtherMiddlewareOper
            // have no catch and MiddlewareLogFileBak catches only inside its loop, so an exception
            // there stops the steps after it.
            UpgradeMiddlewareByJob();
            #endregion

            #region 上传软件授权信息
            UploadSoftWareAuth();
            #endregion

            #region 上传中间件版本
            UploadMiddlewareVersion();
            #endregion              

            #region 日志文件备份
            MiddlewareLogFileBak();
            #endregion

            #region 其它中间件任务
            OtherMiddlewareOper();
            #endregion
        }

        private void UpgradeMiddlewareByJob()
        {
            // The first call after start only clears UpgradeMiddlewareFirstCheck and returns, so
            // checking begins with the second call.
            if (MiddlewareDailyTaskModel.UpgradeMiddlewareFirstCheck)
            {
                MiddlewareDailyTaskModel.UpgradeMiddlewareFirstCheck = false;
                return;
            }

            if (CustConfigHelper.GetCustSetComInstrance().IsCloseUpgrade == "1")
            {
                return;
            }

            // Running as a service: ask the base service for a forced upgrade (UpgradeType 1) and
            // keep its download URL in a static field; once set, the check is not repeated. Not a
            // service: the registered UI callback is invoked instead.
            if (ApplicationRunType.isServiceRun)
            {
                //后台升级
                if (string.IsNullOrWhiteSpace(MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl))
                {
                    string versionCode = AppConfigHelper.GetVersionInstrance();
                    string url = AppConfigHelper._baseUrl + "/api/base/General/CheckVersion";
                    var req = new CheckVesionInput { BrachNo = _sysLogChannel.branchNo, CustId = _sysLogChannel.custId, VersionCode = versionCode };
                    Tuple<bool, KmmResult<CheckVesionRes>> res = HttpHelper.PostHttp<KmmResult<CheckVesionRes>>(null, url, req);
                    if (res.Item1)
                    {
                        if (res.Item2?.IsOk == true)
                        {
                            if (res.Item2.data.UpgradeType == 1)
                            {
                                MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl = res.Item2.data.DownLoadUrl;
                            }
                        }
                    }
                }
                // The updater starts only from 02:00 to 04:59 (hours 2 to 4). Example: at 03:15
                // with a stored URL it runs; at 05:00 it waits for the next night. The URL stays
                // set, so each call inside that window starts it again.
                if (DateTime.Now.Hour >= 2)
                {
                    if (DateTime.Now.Hour <= 4 && !string.IsNullOrWhiteSpace(MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl))
                    {
                        string fileFullPath = FileHelper.GetMiddlewareMainPath("Upgrade\\Selrolio.AutoUpdate.exe");
                        SysLogHelper.Debug(null, "UpgradeMiddlewareByJob", "晚上winservice强制升级");
                        // Arguments are the download URL followed by 0.
                        Process.Start($"\"{fileFullPath}\"", $"{MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl} 0");
                    }
                }
            }
            else
            {
                //UI可手动升级
                if (MiddlewareDailyTaskModel.RunMainFormUIUpgradeCallBack != null)
                {
                    MiddlewareDailyTaskModel.RunMainFormUIUpgradeCallBack(UpgradeTriggerType.WinServiceForceUpgradeUI);
                }
            }
        }

        private void UploadSoftWareAuth()
        {
            try
            {
                //防止重复执行
                Monitor.Enter(LockHelper.GetLock("UploadSoftWareAuth"));

                // Runs once per day: the static date stops repeats in this process and the date
                // file stops repeats after a restart. Both are written before any upload, so the
                // day counts as done even if the uploads are skipped or fail.
                var newDate = DateTime.Now.ToString("yyyy-MM-dd");
                if (MiddlewareDailyTaskModel.UploadSoftSareAuth == newDate)
                {
                    return;
                }
                MiddlewareDailyTaskModel.UploadSoftSareAuth = newDate;

                var Md5FileName = FileHelper.GetCurrentServicePath("CustConfig/uploadSoftWareAuth.cache");
                if (FileHelper.ReadAllTextDefault(Md5FileName) == newDate)
                {
                    return;
                }
                FileHelper.WriteFile(Md5FileName, newDate);

                #region 每日授权上传
                
                //凌晨0点至2点，随机跳过当日授权信息上报
                if (DateTime.Now.Hour <= 2 && new Random().Next(1, 3) != 2)
                {
                    // Next(1, 3) yields 1 or 2, so from 00:00 to 02:59 about half the runs return
                    // here, and with the date already recorded that day is not uploaded.
                    return;
                }

                string version = AppConfigHelper.GetVersionInstrance();
                var custConfigModels = CustConfigHelper.GetInstrance();
                // Every enabled configuration that is not a sub-branch is reported, each through
                // its own log channel.
                foreach (var item in custConfigModels)
                {
                    foreach (var brItem in item.CustConfigBrs)
                    {
                        if (brItem.CustSet.IsEnable == "0")
                        {
                            continue;
                        }

                        if (BranchType.IsBranchTypeSubBr(brItem.BranchType))
                        {
                            continue;
                        }

                        var slc = SysLogChannel.GetInstrance(item.CustId, brItem.BranchNo, item.ProductCode);
                        try
                        {
                            var request = new SoftWareAuthInput();
                            request.BranchType = brItem.BranchType;
                            request.MiddlewareVersion = version;
                            request.CurrDate = newDate;
                            request.CustId = item.CustId;
                            request.BranchNo = brItem.BranchNo;
                            // For any product but "22", the customer id is read from the software
                            // auth table and decrypted for the product, with custTypeId "0". When
                            // that gives nothing, the channel's product code picks a fallback:
                            // codes 0, 1 and 26 use the reg_dogid system value and IsYS_ZYAllSerie
                            // products Serial_No, both with custTypeId "1". Product "22" uses the
                            // stored value as it is.
                            if (slc.productCode != "22")
                            {
                                var rModels = SysDI.SelectBySysSoftWareAuth(brItem.SqlConStr, "CustId");

                                var pModel = rModels?.FirstOrDefault();

                                if (!string.IsNullOrWhiteSpace(pModel?.Value))
                                {
                                    request.OssCustId = SysSoftWareAuthDecryptHelper.DecryKMSoftAuthTableByProduct(slc.productCode, pModel.Value, pModel.EncryKey, pModel.EncryIndex);
                                    request.custTypeId = "0";
                                }

                                if (string.IsNullOrWhiteSpace(request.OssCustId))
                                {
                                    if (",0,1,26,".Contains("," + _sysLogChannel.productCode + ","))
                                    {
                                        var ppdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(_sysLogChannel);
                                        request.OssCustId = ppdaDI.GetSystSystem("reg_dogid");
                                        request.custTypeId = "1";
                                    }
                                    else if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
                                    {
                                        var ppdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(_sysLogChannel);
                                        request.OssCustId = ppdaDI.GetSystSystem("Serial_No");
                                        request.custTypeId = "1";
                                    }
                                }
                            }
                            else
                            {
                                var rModels = SysDI.SelectBySysSoftWareAuthYD(brItem.SqlConStr);
                                var pModel = rModels?.FirstOrDefault();
                                if (!string.IsNullOrWhiteSpace(pModel?.Value))
                                {
                                    request.OssCustId = pModel?.Value;
                                    request.custTypeId = "0";
                                }
                            }                           

                            // A branch for which no id could be found is not reported.
                            if (string.IsNullOrWhiteSpace(request.OssCustId))
                            {
                                continue;
                            }

                            string url = AppConfigHelper._baseUrl + "/api/base/DailyActiveUser/UploadSoftWareAuth";

                            var spResult = HttpHelper.PostHttp(slc, url, JsonHelper.ToJsonStr(request), "UTF-8");
                        }
                        catch (Exception ex)
                        {
                            SysLogHelper.Error(slc, ex);
                        }
                    }
                }

                #endregion
                
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
            finally
            {
                Monitor.Exit(LockHelper.GetLock("UploadSoftWareAuth"));
            }
        }

        private void UploadMiddlewareVersion()
        {
            try
            {
                // Runs once per process: the static flag is set before uploading and not cleared
                // here, so the version is reported again only after a restart.
                if (MiddlewareDailyTaskModel.UploadMiddlewareVersion)
                {
                    return;
                }

                MiddlewareDailyTaskModel.UploadMiddlewareVersion = true;

                #region 上传当前版本

                string version = AppConfigHelper.GetVersionInstrance();
                var custConfigModels = CustConfigHelper.GetInstrance();
                foreach (var item in custConfigModels)
                {
                    foreach (var brItem in item.CustConfigBrs)
                    {
                        // Disabled configurations are skipped; sub-branches are included here,
                        // unlike in UploadSoftWareAuth.
                        if (brItem.CustSet.IsEnable == "0")
                        {
                            continue;
                        }

                        var slc = SysLogChannel.GetInstrance(item.CustId, brItem.BranchNo, item.ProductCode);
                        try
                        {
                            string url = AppConfigHelper._baseUrl + "/api/base/DailyActiveUser/InsertOrUpdateMiddlewareRealVersion";
                            var req = new { CustId = item.CustId, BranchNo = brItem.BranchNo, Version = version };
                            var spResult = HttpHelper.PostHttp(slc, url, JsonHelper.ToJsonStr(req), "UTF-8");
                        }
                        catch (Exception ex)
                        {
                            SysLogHelper.Error(slc, ex);
                        }
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
        }

        private void MiddlewareLogFileBak()
        {
            #region 日志文件备份

            DateTime dateTime = DateTime.Now;
            string newDate = dateTime.ToString("yyyy-MM-dd");
            // Once per day, guarded like UploadSoftWareAuth by a static date and a date file
            // written before the work starts.
            if (MiddlewareDailyTaskModel.MiddlewareLogFileBak == newDate)
            {
                return;
            }
            MiddlewareDailyTaskModel.MiddlewareLogFileBak = newDate;

            var Md5FileName = FileHelper.GetCurrentServicePath("CustConfig/MiddlewareLogFileBak.cache");
            if (FileHelper.ReadAllTextDefault(Md5FileName) == newDate)
            {
                return;
            }
            FileHelper.WriteFile(Md5FileName, newDate);

            string path = FileHelper.GetCurrentPath("Logs\\");

            // i from 1 to 6 covers the six days before today. Each existing dated folder under
            // Logs is zipped to a .zip beside it and then deleted; an error on one day is logged
            // and the next day is tried. Today's folder and anything older than six days are left
            // alone.
            for (int i = 1; i < 7; i++)
            {
                try
                {
                    string BeforePath = path + DateTime.Now.AddDays(-i).ToString("yyyy-MM-dd");
                    if (FileHelper.CheckDirectory(BeforePath + "\\"))
                    {
                        //压缩并删除历史日志
                        ZipHelper.ZipFolder(BeforePath + ".zip", BeforePath, null, null, 6);
                        FileHelper.DeleteDirectory(BeforePath);
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(null, ex);
                }
            }

            #endregion
        }

        private void OtherMiddlewareOper()
        {
            // Compares each enabled branch's IsZhongTai setting with the value
            // ZhongTaiBI.UpdateFlagForIsZhongTai reports, changes mismatches in memory, and writes
            // the settings file once at the end if anything changed.
            bool editFlag = false;
            foreach (var item in CustConfigHelper.GetInstrance())
            {
                foreach (var brItem in item.CustConfigBrs)
                {
                    if (brItem.CustSet.IsEnable == "0")
                    {
                        continue;
                    }
                    #region 中台版：将门店表ERPBranchType=4，更新客户配置文件中IsZhongTai属性
                    var isZhongTai = ZhongTaiBI.UpdateFlagForIsZhongTai(SysLogChannel.GetInstrance(item.CustId, brItem.BranchNo, item.ProductCode));
                    SysLogHelper.Debug(null, "更新IsZhongTai的值,线下ERP的值：", isZhongTai.ToString());
                    SysLogHelper.Debug(null, "更新IsZhongTai的值,配置文件中的值：", brItem.CustSet.IsZhongTai);
                    SysLogHelper.Debug(null, "更新IsZhongTai的值,配置文件中的值：", JsonHelper.ToJsonStr(CustConfigHelper.GetInstrance()));
                    // Example: stored "1" and reported false → set to "0"; stored "0" and reported
                    // true → "1". Any stored text other than "1" counts as false.
                    if ((brItem.CustSet.IsZhongTai == "1") != isZhongTai)
                    {
                        SysLogHelper.Debug(null, "更新IsZhongTai的值,满足条件，配置文件中的值", brItem.CustSet.IsZhongTai);
                        brItem.CustSet.IsZhongTai = (isZhongTai ? "1" : "0");
                        editFlag = true;
                    }
                    #endregion
                }
            }

            if (editFlag)
            {
                CustConfigHelper.UpdateCustSetFile();
            }
        }
        #endregion

        #region 数据库备份
        /// <summary>
        /// 数据库备份
        /// </summary>
        public void ErpDBTableBak()
        {
            try
            {
                // Named lock per channel, shared with anything using the same
                // ErpDBTableBakOrRestore name, so those jobs do not overlap; it is released in the
                // finally block.
                Monitor.Enter(LockHelper.GetLock("ErpDBTableBakOrRestore" + _sysLogChannel.Channel));
                //每日最多执行1次
                var newDate = DateTime.Now.ToString("yyyy-MM-dd");
                // The day's date is compared with a cached value and with a per-channel date file;
                // either match ends the run.
                var rowVersion = CacheHelper.Get<string>(_sysLogChannel, "ErpDBTableBak");
                if (rowVersion == newDate)
                {
                    return;
                }

                var Md5FileName = FileHelper.GetCurrentServicePath("CustConfig/ErpDBTableBak" + _sysLogChannel.Channel + ".cache");
                if (FileHelper.ReadAllTextDefault(Md5FileName) == newDate)
                {
                    return;
                }

                var jobTimes = Selrolio.BI.Sys.SysBI.GetJobTimeInfo(_sysLogChannel);
                var itemTime = jobTimes?.Where(x => x.JobType == "ErpDBTableBakAndRestoreJob")?.FirstOrDefault()?.Interval;
                // Runs only within 30 minutes after the configured time; zero-padded HH:mm:ss
                // strings compare correctly as text. Example: itemTime 03:00:00 → at 03:10:00 both
                // tests pass and the backup runs; at 03:40:00 the configured time is before
                // 03:10:00 so it returns; at 02:50:00 the first test fails. Without a configured
                // time nothing runs.
                if (!string.IsNullOrWhiteSpace(itemTime))
                {
                    //当前时间大于执行时间才可以进行数据库备份
                    if (string.Compare(itemTime, DateTime.Now.ToString("HH:mm:ss"), true) < 0)
                    {
                        if (string.Compare(itemTime, DateTime.Now.AddMinutes(-30).ToString("HH:mm:ss"), true) < 0)
                        {
                            return;
                        }

                        var bakSettings = AppConfigHelper.GetErpDBTableBakSetInstrance();
                        if (bakSettings != null)
                        {
                            // Row limit per export file; a full page triggers another pass.
                            int searchWith = 200000;
                            var localPath = FileHelper.GetCurrentServicePath("DBBack" + _sysLogChannel.Channel + "\\");
                            FileHelper.CheckOrCreateDirectory(localPath);
                            // Uses the first backup setting whose ProductCode list contains the
                            // channel's code between commas.
                            var tables = bakSettings.Where(x => x.ProductCode.Contains($",{_sysLogChannel.productCode},")).FirstOrDefault();
                            string timeUnix = DateTimeHelper.ToUnixTimeStamp(DateTime.Now, "s").ToString();
                            string initiateMultipartUploadUrl = AppConfigHelper._LogUploadApiHost + "/api/FileTrans/FileUploadAliyun/ToInitiateMultipartUpload";
                            string uploadPartsUrl = AppConfigHelper._LogUploadApiHost + "/api/FileTrans/FileUploadAliyun/ToUploadParts";
                            string completeUploadPartUrl = AppConfigHelper._LogUploadApiHost + "/api/FileTrans/FileUploadAliyun/ToCompleteUploadPart";
                            foreach (var item in tables.Tables)
                            {
                                if (!string.IsNullOrWhiteSpace(item))
                                {
                                    try
                                    {
                                        // Key columns (keyno > 0) form an ORDER BY such as " order
                                        // by a,b", so each page comes out in key order and the
                                        // next page can start after the last key exported.
                                        var keyColumns = _otherDI.GetTablePrimaryColumnsWithIdentity(item);
                                        int tableCount = 0;
                                        string fl1 = string.Empty;
                                        string columntemp = string.Empty;
                                        if (keyColumns != null && keyColumns.Tables != null)
                                        {
                                            foreach (DataRow row in keyColumns.Tables[0].Rows)
                                            {
                                                if (Convert.ToInt32(row["keyno"]) > 0)
                                                {
                                                    columntemp += row["name"]?.ToString() + ",";
                                                }
                                            }
                                            //这里使用top order by,默认会带有0~15,序号从1开始,遇到多段索引，可只取部分拼接
                                            if (!string.IsNullOrWhiteSpace(columntemp))
                                            {
                                                columntemp = " order by " + columntemp.TrimEnd(',');
                                            }
                                        }

                                        string wherewith = string.Empty;
                                        int wheretimes = 0;


                                        // Each pass exports up to 200000 rows to <table>_<n>.csv,
                                        // zips it, uploads the zip in three steps (initiate,
                                        // parts, complete) under a path of customer and branch,
                                        // then deletes the csv; the zip stays in the local folder.
                                        // n starts at 0 and at most 15 passes run.
                                        do
                                        {
                                            tableCount = 0;
                                            fl1 = string.Empty;
                                            var sql = string.Format("select top {0} * from {1}{2}{3}", searchWith, item, wherewith, columntemp);
                                            SysLogHelper.Debug(_sysLogChannel, "ErpDBTableBak", sql);
                                            _otherDI.WriteCSVFlie(sql, localPath + item + "_" + wheretimes.ToString() + ".csv", out tableCount, out fl1);
                                            ZipHelper.ZipFile(localPath + item + "_" + wheretimes.ToString() + ".csv", localPath + item + "_" + wheretimes.ToString() + ".zip");
                                            string fileOssPath = "YSZhuShouDBBak/" + _sysLogChannel.custId.ToString() + "/" + _sysLogChannel.branchNo + "/" + item + "_" + wheretimes.ToString() + ".zip";
                                            string uploadRoute = "4";
                                            var uploadId = YsFileUploadHelper.InitiateMultipartUpload(_sysLogChannel, initiateMultipartUploadUrl, fileOssPath, uploadRoute);
                                            long fileSize = 0;
                                            var partETagList = YsFileUploadHelper.UploadParts(_sysLogChannel, uploadPartsUrl, localPath + item + "_" + wheretimes.ToString() + ".zip", fileOssPath, uploadId, uploadRoute, out fileSize);
                                            YsFileUploadHelper.CompleteUploadPart(_sysLogChannel, completeUploadPartUrl, fileOssPath, uploadId, partETagList, "", (item + "_" + wheretimes.ToString() + ".zip"), fileSize, timeUnix, Convert.ToInt32(uploadRoute));
                                            FileHelper.Delete(localPath + item + "_" + wheretimes.ToString() + ".csv");
                                            // A full page continues after the last exported row:
                                            // fl1 holds that row tab-separated, colorder picks
                                            // each key value, and the clause grows as a keyset
                                            // condition. Example: keys a, b with last values 5 and
                                            // 7 → " where (a>'5') or (a='5' and b>'7')". Single
                                            // quotes in values are doubled.
                                            if (tableCount >= searchWith && keyColumns != null && keyColumns.Tables != null)
                                            {
                                                wherewith = string.Empty;
                                                string keyPrefix = string.Empty;
                                                var temp = fl1.Split('\t');
                                                foreach (DataRow row in keyColumns.Tables[0].Rows)
                                                {
                                                    if (Convert.ToInt32(row["keyno"]) > 0)
                                                    {
                                                        string keyVal = temp[Convert.ToInt32(row["colorder"]) - 1].Replace("'", "''");
                                                        wherewith += "(" + keyPrefix + row["name"]?.ToString() + ">'" + keyVal + "') or ";
                                                        keyPrefix += row["name"]?.ToString() + "='" + keyVal + "' and ";
                                                    }
                                                }
                                                if (!string.IsNullOrWhiteSpace(wherewith))
                                                {
                                                    // TrimEnd() drops the final space, then the two
                                                    // character trims remove "r" and "o", leaving no
                                                    // trailing " or".
                                                    wherewith = " where " + wherewith.TrimEnd().TrimEnd('r').TrimEnd('o');
                                                }
                                                else
                                                {
                                                    // Without key columns the next page cannot be
                                                    // located, so wheretimes is set to 15 and the loop
                                                    // ends after this page.
                                                    wheretimes = 15;
                                                }
                                            }
                                            wheretimes++;
                                        } while (tableCount >= searchWith && wheretimes < 15);
                                    }
                                    catch (Exception ex)
                                    {
                                        SysLogHelper.Error(_sysLogChannel, ex);
                                    }
                                }
                            }
                        }
                        // The date file is written even when there are no backup settings, so the
                        // day is not attempted again.
                        FileHelper.WriteFile(Md5FileName, newDate);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            finally
            {
                Monitor.Exit(LockHelper.GetLock("ErpDBTableBakOrRestore" + _sysLogChannel.Channel));
            }
        }
        #endregion

        #region 绑定操作员的老板通账号同步
        public void OperGrantSync()
        {
            try
            {
                // Only for product codes 24, 27, 18, 32 and 4, matched as whole codes between
                // commas.
                if (!",24,27,18,32,4,".Contains("," + _sysLogChannel.productCode + ","))
                {
                    return;
                }
                #region 查询绑定了老板通的操作员
                string host = AppConfigHelper._baseUrl + "/api/base/YSManage/GetAccountContainOperList";
                var para = new { CustId = _sysLogChannel.custId };
                var result = HttpHelper.PostHttp<KmmResult<List<accountinfo>>>(_sysLogChannel, host, para);
                if (result.Item1 && result.Item2.code == "0000")
                {
                    foreach (var item in result.Item2.data)
                    {
                        // Grant data comes from Wcf_YSManage with DataType OperGrant, the same
                        // path CheckOperPwd uses; an ErpErr reply is skipped for that operator.
                        YSManageModel infoModel = new YSManageModel { DataType = "OperGrant", CustId = _sysLogChannel.custId, Key = item.ERPOperId };
                        var json = JsonHelper.JsonConvertDeserialize<WCFResult<string>>(Wcf_YSManage(infoModel));
                        if (json.code != (int)KmWCFError.ErpErr)
                        {
                            // The grant JSON is checksummed per operator under "opergrant" +
                            // ERPOperId; unchanged grants are not resent, and the checksum is
                            // cached only on a "0000" answer.
                            string val = DataMd5Helper.CalCheckVal(json.data);
                            var ferVal = CacheHelper.Get<string>(_sysLogChannel, "opergrant" + item.ERPOperId);
                            if (val != ferVal)
                            {
                                SysLogHelper.Info(_sysLogChannel, "绑定操作员的老板通账号同步", json.data);
                                YSOperGrant operGrant = JsonHelper.JsonConvertDeserialize<YSOperGrant>(json.data);//上述数据下发
                                string postURL = AppConfigHelper._baseUrl + "/api/base/ClientSync/SetAccountOperGrant";//云账号同步入口
                                // OperName is sent as "[id]name", for example "[1001]Cashier", or
                                // as an empty string when the ERP has no name; the full grant JSON
                                // goes in Data.
                                var postPara = new { CustId = _sysLogChannel.custId, OperId = item.ERPOperId, OperName = !string.IsNullOrEmpty(operGrant.OperName) ? "[" + item.ERPOperId + "]" + operGrant.OperName : "", OperStatus = operGrant.OperStatus, Data = json.data, JobRole = operGrant.JobRole };
                                var postJson = HttpHelper.CompressedPostHttp(_sysLogChannel, postURL, JsonHelper.ToJsonStr(postPara), "UTF-8");
                                if (postJson.Item1 && !string.IsNullOrWhiteSpace(postJson.Item2))
                                {
                                    var r = new Tuple<bool, KmmResult<string>>(true, JsonHelper.ToJsonT<KmmResult<string>>(postJson.Item2));
                                    if (r.Item2?.code == "0000")
                                    {
                                        CacheHelper.Set(_sysLogChannel, "opergrant" + item.ERPOperId, val);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        #endregion
    }
}
