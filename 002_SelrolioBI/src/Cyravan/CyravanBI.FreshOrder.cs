/*
 * Each method here takes a request object and hands the work to a data-access object (_salesDI,
 * _personDI or _cyravanDI), or posts to the remote mall API, then wraps the outcome in a
 * ReturnModel through CommonDealReturnModel. Exceptions are caught, logged through SysLogHelper
 * with the shared _sysLogChannel, and turned into "-9" failures, so callers get a result object
 * and not an exception. The order save and refund methods take a per-id lock with a three-second
 * expiry stamp, so duplicate saves on the same lock are serialized or refused. The batch detail
 * methods number every row and pass one transaction to each row's write. A generic entry point
 * maps JSON keys onto stored procedure parameters.
 */
using System;
using Selrolio.Lib;
using Selrolio.DI;
using Selrolio.DI.Cyravan;
using Selrolio.Model;
using Selrolio.Model.Sys;
using System.Collections.Generic;
using Selrolio.Lib.Helper;
using System.Data;
using System.Linq;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using Newtonsoft.Json.Linq;
using static Selrolio.Model.Erp.Cyravan.GetFreashPrBillPrDetailResp;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// Pushes a new order status to the remote mall API, then writes the accepted status into
        /// the local store through _salesDI.UpdateWPTOrderStatus. The local write only happens
        /// after the remote side accepts the status, or after it reports its own status.
        /// </summary>
        public ReturnModel<object> UpdateWPTOrderStatus(UpdateWPTOrderStatusReq req, bool isWcfDuplex=false)
        {
            ReturnModel<object> rlt = new ReturnModel<object>();
            try
            {
                // Status "13" is allowed only for product codes in IsYS_ZYAllSerie. It is refused
                // by a throw, so the catch below logs it and returns it as a "-9" failure carrying
                // this message.
                if (!ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && req.Status == "13")
                {
                    throw new Exception("暂不支持同意部分退款");
                }
                // The order must already exist locally. Otherwise the method fails with "-9"
                // before any HTTP call is made.
                if(!_salesDI.CheckWPTOrderExist(req))
                {
                    return CommonDealReturnModel.Fail(rlt, "-9", $"微平台订单还未推送成功，可以尝试重启微平台助手");
                }
                // The status travels twice in the body: once as Status, and once inside Params
                // under the key "status".
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("status", req.Status);
                var data = new
                {
                    CustId = req.CustId,
                    SheetNo = req.SheetNo,
                    Status = req.Status,
                    Params = dicParams
                };
                var url = AppConfigHelper._wptUrl + $"/api/mall/Order/UdateOrderToPF";

                var dicHttpHeader = new Dictionary<string, string>();
                // The channel value from _sysLogChannel is sent as the "token" header for the
                // remote API.
                dicHttpHeader.Add("token", _sysLogChannel.Channel);
                // Item1 of the returned tuple tells whether the request itself succeeded. Item2
                // holds the deserialized response body.
                var postRlt = HttpHelper.PostHttp<UpdateWPTOrderStatusResp>(_sysLogChannel, url, data, dicHttpHeader);
                if (postRlt.Item1 == false)
                {
                    return CommonDealReturnModel.Fail(rlt, "-9", $"post请求异常");
                }
                // extInfo is turned back into JSON text, so it can be searched for a key and then
                // deserialized into whichever type the branch below needs. It is null when the
                // response carries no extInfo.
                var extinfo = postRlt.Item2?.extInfo != null ? JsonHelper.ToJsonStr(postRlt.Item2?.extInfo) : null;
                // A rejected call with code "0502" whose extInfo contains OnlineStatus means the
                // remote side reports its own status. That status replaces the requested one, for
                // example a request for X answered with OnlineStatus Y saves Y locally and returns
                // {status = Y} as a success.
                if(postRlt.Item2.IsOk==false&&postRlt.Item2?.code== "0502" && extinfo?.Contains("OnlineStatus") == true)
                {
                    var newStatus = JsonHelper.ToJsonT<UpdateWPTOrderStatus_Resp2>(extinfo)?.OnlineStatus;
                    // req is changed in place, so the local update and the returned status both
                    // use the remote value.
                    req.Status = newStatus;
                    this._salesDI.UpdateWPTOrderStatus(req);
                    return CommonDealReturnModel.Success(rlt, new { status = req.Status });
                }
                // Only IsOk together with code "0000" counts as acceptance of the requested
                // status.
                if (postRlt.Item2.IsOk && postRlt.Item2.code == "0000")
                {
                    if(req.Status=="13")
                    {
                        // For a partial refund, the extInfo must deserialize into
                        // WPTPartRefundOrderResp and is attached to req before saving. If nothing
                        // comes out of it, the method fails and the local record is left
                        // unchanged.
                        req.extInfo = JsonHelper.ToJsonT<WPTPartRefundOrderResp>(extinfo);
                        if(req.extInfo==null)
                        {
                            return CommonDealReturnModel.Fail(rlt, "-9", $"部分退款时，微平台接口退品数据异常", new { status = req.Status });
                        }
                    }
                    this._salesDI.UpdateWPTOrderStatus(req);
                    return CommonDealReturnModel.Success(rlt, new { status = req.Status });
                }
                // Any other response becomes a failure that carries the remote msg and the
                // requested status. The local record is not touched.
                return CommonDealReturnModel.Fail(rlt, "-9", $"{postRlt.Item2?.msg}", new { status = req.Status });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }

        }

        /// <summary>
        /// Asks the remote mall API for one order, identified by CustId, SheetNo and BranchNo, and
        /// returns only its Status. Nothing is written locally.
        /// </summary>
        public ReturnModel<object> GetWPTOrderDetailForApp(GetOrderDetailForAppReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> rlt = new ReturnModel<object>();
            try
            {
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                var data = new
                {
                    CustId = req.CustId,
                    SheetNo = req.SheetNo,
                    BranchNo = req.BranchNo,
                };
                var url = AppConfigHelper._wptUrl + $"/api/mall/OrderForApp/GetOrderDetailForApp";

                var dicHttpHeader = new Dictionary<string, string>();
                dicHttpHeader.Add("token", _sysLogChannel.Channel);
                // The same token header and tuple result are used as in UpdateWPTOrderStatus.
                var postRlt = HttpHelper.PostHttp<GetOrderDetailForApp_Resp>(_sysLogChannel, url, data, dicHttpHeader);
                if (postRlt.Item1 == false)
                {
                    return CommonDealReturnModel.Fail(rlt, "-9", $"post请求异常");
                }
                if (postRlt.Item2.IsOk && postRlt.Item2.code == "0000")
                {
                    // Only the Status field of the response data is passed back to the caller.
                    return CommonDealReturnModel.Success(rlt, new { status = postRlt.Item2.data.Status });
                }
                return CommonDealReturnModel.Fail(rlt, "-9", $"{postRlt.Item2?.msg}");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Stages the master row in wm_t_temp_master and any detail rows in wm_t_temp_detail, then
        /// calls PushGARNOREXOrder to create the sales bill from them. Branch_no is passed into two
        /// parameter slots of that call.
        /// </summary>
        public ReturnModel<bool> InsertGARNOREXOrder(InsertGARNOREXOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<bool> rlt = new ReturnModel<bool>();
            //锁定并发操作
            LockObj lockObj = LockHelper.GetLock(req.Master.id);
            // Calls that receive the same lock object from LockHelper for this master id run one
            // at a time.
            System.Threading.Monitor.Enter(lockObj);
            // A caller that finds ExpireDate still in the future is refused as a repeat save
            // within three seconds.
            if (lockObj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail(rlt, "-9", "3s内不能重复保存", false);
            }
            // Marks the lock as in use for three seconds from now. The finally block clears this
            // stamp again.
            lockObj.ExpireDate = DateTime.Now.AddSeconds(3);



            try
            {
                // If a master row with this id exists, the bill counts as already generated and
                // nothing is written. Code "-31" lets callers tell this case apart from the
                // general "-9".
                if (_cyravanDI.IsExistData("wm_t_temp_master", "id", req.Master.id))//单据已生成
                {
                    return CommonDealReturnModel.Fail(rlt, "-31", "单据已生成，请确认", false);
                }
                //先清空对应的wm_t_temp_master表和wm_t_temp_detail表
                _cyravanDI.DeleteRowByColumn("wm_t_temp_master", "id", req.Master.id);
                //插入wm_t_temp_master
                this._salesDI.InsertGARNOREXOrderMaster(req.Master);
                // Detail rows are cleared and inserted only when the list has entries. With a null
                // or empty list, only the master row is staged.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    // Existing detail rows for this id are deleted first, so a repeated request
                    // does not leave duplicate rows.
                    _cyravanDI.DeleteRowByColumn("wm_t_temp_detail", "id", req.Master.id);
                    foreach (wm_t_temp_detail item in req.Detail)
                    {
                        this._salesDI.InsertGARNOREXOrderDetail(item);
                    }
                }

                //销售开单
                this._salesDI.PushGARNOREXOrder(req.Oper_id, req.Branch_no, req.cash_no, req.Pay_way, req.Branch_no, req.Master.id, req.Type);
                // Returns true only after the push call completes without throwing.
                return CommonDealReturnModel.Success<bool>(rlt, true);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}", false);
            }
            finally
            {
                // The stamp is cleared before the monitor is released, so the next holder of the
                // lock does not see it as busy.
                lockObj.ExpireDate = null;
                System.Threading.Monitor.Exit(lockObj);
            }

        }
        /// <summary>
        /// Refunds a GARNOREX order: Type "3" takes the partial refund path and Type "2" the full
        /// refund path. It uses the same three-second lock as InsertGARNOREXOrder, keyed by the
        /// master id.
        /// </summary>
        public ReturnModel<bool> RefundGARNOREXOrder(InsertGARNOREXOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<bool> rlt = new ReturnModel<bool>();
            //锁定并发操作
            LockObj lockObj = LockHelper.GetLock(req.Master.id);
            System.Threading.Monitor.Enter(lockObj);
            if (lockObj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail(rlt, "-9", "3s内不能重复保存", false);
            }
            lockObj.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                // A null master id is refused before the status check and the refund are run.
                if (req.Master?.id == null)
                {
                    return CommonDealReturnModel.Fail(rlt, "-9", "请求参数有错误：id", false);
                }
                // Any Type other than "2" or "3" is refused before the database is touched.
                if (req.Type != "2" && req.Type != "3")
                {
                    return CommonDealReturnModel.Fail(rlt, "-9", "退款接口参数Type=2||3", false);
                }

                // Only the first row of the status check result is used. Its IsSuccess must be
                // "1", and its ErrMsg becomes the failure message when it is not.
                var colBase = this._salesDI.CheckGARNOREXOrderStatus(req.Master.id, req.Type);

                var _model = colBase?.FirstOrDefault();

                if (_model == null || _model.IsSuccess != "1")
                {

                    return CommonDealReturnModel.Fail(rlt, "-9", _model?.ErrMsg ?? "检查订单异常", false);
                }
                // The partial refund also requires the staged master row to exist. The full refund
                // path does not check this.
                if (req.Type == "3")
                {

                    if (!_cyravanDI.IsExistData("wm_t_temp_master", "id", req.Master.id))//单据不存在
                    {
                        return CommonDealReturnModel.Fail(rlt, "-9", "订单不存在，请确定是否已接单", false);
                    }
                    this._salesDI.RefundPartGARNOREXOrderTrans(req);
                }
                else
                {
                    this._salesDI.RefundAllGARNOREXOrderTrans(req);
                }
                return CommonDealReturnModel.Success<bool>(rlt, true);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}", false);
            }
            finally
            {
                lockObj.ExpireDate = null;
                System.Threading.Monitor.Exit(lockObj);
            }

        }
        /// <summary>
        /// Returns the first table of the dataset that _personDI produces, unchanged.
        /// </summary>
        public ReturnModel<DataTable> GetCounterItemList(GetCounterItemListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rlt = new ReturnModel<DataTable>();
            try
            {
                var dataSet = this._personDI.GetCounterItemList(req);
                return CommonDealReturnModel.Success<DataTable>(rlt, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rlt, "-9", $"{ex.Message}");
            }
        }
        /// <summary>
        /// Reduces the first result table to a single JObject through
        /// JsonHelper.FirstOrDefaultToJObject.
        /// </summary>
        public ReturnModel<JObject> GetCounterGrant(GetCounterGrantReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rlt = new ReturnModel<JObject>();
            try
            {
                var dataSet = this._personDI.GetCounterGrant(req);
                return CommonDealReturnModel.Success(rlt, JsonHelper.FirstOrDefaultToJObject(dataSet.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }


        /// <summary>
        /// Same pattern as GetCounterGrant: the first table of the _salesDI result is reduced to
        /// one JObject.
        /// </summary>
        public ReturnModel<JObject> GetFreashPrBill(GetFreashPrBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rlt = new ReturnModel<JObject>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBill(req);
                return CommonDealReturnModel.Success(rlt, JsonHelper.FirstOrDefaultToJObject(dataSet.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Returns the first table of the _salesDI result as a DataTable.
        /// </summary>
        public ReturnModel<DataTable> GetFreashPrBillBranch(GetFreashPrBillBranchReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rlt = new ReturnModel<DataTable>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillBranch(req);
                return CommonDealReturnModel.Success(rlt, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Reduces the first table of the status query to one JObject.
        /// </summary>
        public ReturnModel<JObject> GetFreashPrBillStatus(GetFreashPrBillStatusReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rlt = new ReturnModel<JObject>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillStatus(req);
                return CommonDealReturnModel.Success(rlt, JsonHelper.FirstOrDefaultToJObject(dataSet.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Reads the settings with the same request type that UpdateFreashPrBillSystemSet uses, and
        /// returns the first table as one JObject.
        /// </summary>
        public ReturnModel<JObject> GetFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rlt = new ReturnModel<JObject>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillSystemSet(req);
                return CommonDealReturnModel.Success(rlt, JsonHelper.FirstOrDefaultToJObject(dataSet.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }

        }

        /// <summary>
        /// Writes the settings and returns the first table of the dataset that comes back, as one
        /// JObject.
        /// </summary>
        public ReturnModel<JObject> UpdateFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rlt = new ReturnModel<JObject>();
            try
            {
                var dataSet = this._salesDI.UpdateFreashPrBillSystemSet(req);
                return CommonDealReturnModel.Success(rlt, JsonHelper.FirstOrDefaultToJObject(dataSet.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Runs the stored procedure named in ProName. It first reads the procedure's declared
        /// parameters, then fills each one from the JSON object in Parms.
        /// </summary>
        public ReturnModel<DataSet> RunErpProcedureCommonFunc(Selrolio.Model.Erp.Cyravan.RunErpProcedureCommonFuncReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataSet> rlt = new ReturnModel<DataSet>();
            // Data starts as an empty DataSet before anything can fail.
            rlt.Data = new DataSet();
            try
            {
                // A blank procedure name is thrown as an exception, so it ends up as a logged "-9"
                // failure.
                if (string.IsNullOrWhiteSpace(req.ProName))
                {
                    throw new Exception("请求参数不正确");
                }
                //先拿存储过程参数名
                var lsProPars = _cyravanDI.GetErpProcedureParamsBySysColumns(req.ProName);
                // outParaCount counts the output parameters. It decides which execution path runs
                // and sets the size of the output array.
                int outParaCount = 0;
                var dbPars = new List<DbPars>();
                // Parms is JSON text. As a JObject it is walked as key/value pairs, where each key
                // is a parameter name.
                var dicPars = Selrolio.Lib.Helper.JsonHelper.ToJsonT<JObject>(req.Parms);
                if (lsProPars != null)
                {
                    foreach (var proPar in lsProPars)
                    {
                        var isExistParVal = false;
                        if (dicPars != null)
                        {
                            foreach (var par in dicPars)
                            {
                                // Matching ignores case. For example, key "Code" becomes "@code"
                                // and matches the declared "@Code". Key "out Total" is lowercased,
                                // its "out " is replaced by "@", and it matches "@Total".
                                if ("@" + par.Key.ToLower() == proPar.ToLower() || par.Key.ToLower().Replace("out ", "@") == proPar.ToLower())
                                {
                                    // A key that starts with "out " becomes an output parameter,
                                    // with an empty value and its name rebuilt from the key.
                                    if (par.Key.ToString().ToLower().StartsWith("out "))
                                    {
                                        outParaCount += 1;
                                        dbPars.Add(new DbPars()
                                        {
                                            Direction = System.Data.ParameterDirection.Output,
                                            ParameterName = "@" + par.Key.Replace("out ", ""),
                                            Value = ""
                                        }
                                        );
                                    }
                                    else
                                    {
                                        // An input parameter's size is twice its text length, so
                                        // the value "abc" gets size 6.
                                        var size = par.Value.ToString().Length * 2;
                                        dbPars.Add(new DbPars()
                                        {
                                            Size = size,
                                            ParameterName = "@" + par.Key,
                                            Value = par.Value.ToString()
                                        });
                                    }
                                    isExistParVal = true;
                                }
                            }

                        }
                        // A declared parameter that no key matches is still passed, as a
                        // VarChar(20) with a null value.
                        if (!isExistParVal)
                        {
                            dbPars.Add(new DbPars()
                            {
                                SqlDbType = System.Data.SqlDbType.VarChar,
                                Size = 20,
                                ParameterName = proPar,
                                Value = null
                            }
                            );
                        }
                    }
                }
                if (outParaCount > 0)
                {
                    // The array is sized to the number of output parameters and filled by
                    // reference. Its values are returned as the third argument to Success, and no
                    // DataSet is returned on this path.
                    object[] paramsOut = new object[outParaCount];
                    _cyravanDI.RunErpProcedureCommonFuncWithMsg(req.ProName, dbPars.ToArray(), ref paramsOut);
                    return CommonDealReturnModel.Success(rlt, null, paramsOut);
                }
                else
                {
                    // With no output parameters, the procedure's DataSet is returned.
                    // IsExecLongTime is passed straight through.
                    var data = _cyravanDI.RunErpProcedureCommonFunc(req.ProName, dbPars.ToArray(), req.IsExecLongTime);
                    return CommonDealReturnModel.Success(rlt, data);
                }
            }
            catch (Exception err)
            {
                SysLogHelper.Error(this._sysLogChannel, err);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{err.Message}");
            }
        }

        /// <summary>
        /// 鲜果冰配送送货单查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillPsBranch(GetFreashPrBillPsBranchReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rlt = new ReturnModel<DataTable>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillPsBranch(req);
                // Only the first table of the result is returned.
                return CommonDealReturnModel.Success(rlt, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// 鲜果冰配送送货单明细查询
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetFreashPrBillPrDetail(GetFreashPrBillPrDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> rlt = new ReturnModel<object>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillPrDetail(req);
                // The detail rows come back as data and the second table as table2. If fewer than
                // two tables are returned, the indexer throws and the catch turns that into a
                // failure.
                return CommonDealReturnModel.Success(rlt, new {
                    data=dataSet.Tables[0],
                    table2= dataSet.Tables[1]
                });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// 鲜果冰配送送货单明细确认生成
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> InsertFreashPrBillPrDetail(InsertFreashPrBillPrDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rlt = new ReturnModel<string>();
            try
            {

                //先开始数据验证
                if (req?.DetailList == null || req?.DetailList?.Count == 0) {
                    // A null or empty detail list is refused before any transaction is started.
                    return CommonDealReturnModel.Fail(rlt, "-9", "记录不能为空");
 
                }

                // Every row is written inside one transaction. Each row gets Count set to the
                // total number of rows and a 1-based FlowId, so three rows get FlowId 1, 2 and 3,
                // each with Count 3.
                _cyravanDI.BeginTransactionAction(tran => {

                    for (int i = 0; i < req.DetailList.Count; i++)
                    {
                        req.DetailList[i].Count = req.DetailList.Count;
                        req.DetailList[i].FlowId = i + 1;
                        _salesDI.GetInsertFreashPrBillPrDetailParms(req.DetailList[i], tran);//传递事务
                    }
                });
                // On success, the number of rows written is returned as a string.
                return CommonDealReturnModel.Success(rlt, req.DetailList.Count.ToString());


            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        /// <summary>
        /// Returns the first table of the _salesDI result unchanged.
        /// </summary>
        public ReturnModel<DataTable> GetFreashPrBillPiDetail(GetFreashPrBillPiDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rlt = new ReturnModel<DataTable>();
            try
            {
                var dataSet = this._salesDI.GetFreashPrBillPiDetail(req);
                return CommonDealReturnModel.Success(rlt, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        public ReturnModel<string> InsertFreashPrBillPiDetail(InsertFreashPrBillPiDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rlt = new ReturnModel<string>();
            try
            {

                //先开始数据验证
                if (req?.DetailList == null || req?.DetailList?.Count == 0) {
                    // A null or empty detail list is refused before any transaction is started.
                    return CommonDealReturnModel.Fail(rlt, "-9", "记录不能为空");
 
                }

                // This follows the same scheme as InsertFreashPrBillPrDetail: shared transaction,
                // Count equal to the total number of rows, and a 1-based FlowId in list order.
                _cyravanDI.BeginTransactionAction(tran => {

                    for (int i = 0; i < req.DetailList.Count; i++)
                    {
                        req.DetailList[i].Count = req.DetailList.Count;
                        req.DetailList[i].FlowId = i + 1;
                        _salesDI.GetInsertFreashPrBillPiDetailParms(req.DetailList[i], tran);//传递事务
                    }
                });
                // The number of rows written is returned as a string.
                return CommonDealReturnModel.Success(rlt, req.DetailList.Count.ToString());


            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

        public ReturnModel<object> UpdateFreashPrBillBranchDetail(UpdateFreashPrBillBranchDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> rlt = new ReturnModel<object>();
            try
            {
                //先开始数据验证
                if (req?.DetailList == null || req?.DetailList?.Count == 0) {
                    // A null or empty list is refused with "-9" before any write is made.
                    return CommonDealReturnModel.Fail(rlt, "-9", "记录不能为空");
 
                }


                //启动事务
                _cyravanDI.BeginTransactionAction(tran => {

                    // Each row is numbered the same way as in the insert methods, and is written
                    // with the shared transaction passed along.
                    for (int i = 0; i < req.DetailList.Count; i++)
                    {
                        req.DetailList[i].Count = req.DetailList.Count;
                        req.DetailList[i].FlowId = i + 1;
                        _salesDI.GetUpdateFreashPrBillBranchDetailParmList(req.DetailList[i], tran);//传递事务
                    }
                });
                // The row count is returned as a string, even though the result type is object.
                return CommonDealReturnModel.Success(rlt, req.DetailList.Count.ToString());


            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rlt, "-9", $"{ex.Message}");
            }
        }

    }
}
