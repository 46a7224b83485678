/*
 * Serves item, operator, payment, region, sales-ticket, device and cashier requests by calling the
 * item, person, basis, sales and Cyravan data objects and wrapping their results in a ReturnModel
 * envelope. Most handlers follow one pattern: call the data layer, pass back the first DataTable
 * or the returned list through CommonDealReturnModel.Success, and on any exception log it to
 * _sysLogChannel and return Fail with status "-9" and the exception message. GetOperatorList can
 * answer from the ZhongTai store-clerk service instead of the database. InsertTicketOrder
 * serializes saves of one sheet number behind a per-sheet lock with a 3-second expiry before it
 * replaces the stored ticket rows.
 */
using System;
using System.Data;
using System.Threading;
using Selrolio.BI.ZhongTai;
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json.Linq;
using Selrolio.Lib;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Model.ZhongTai;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region Item商品

        /// <summary>
        /// 查询项目单位列表
        /// </summary>
        /// <param name="itemno">代码</param>
        /// <uri>MaPr_GetItemUnitList?itemno</uri>
        public ReturnModel<DataTable> GetItemUnitListRe(MaPrGetItemUnitListReq req, bool isWcfDuplex = false)
        {
            // The duplex flag selects which configured query count goes into the request: the
            // cloud API limit for duplex callers, the middleware API limit otherwise.
            if (isWcfDuplex)
            {
                // The configuration lookup runs before the try block, so an exception while
                // reading it reaches the caller as an exception rather than as a "-9" result.
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            }
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // The request, with QueryCount now filled in, is passed whole to the data layer;
                // the other list queries below pass only selected fields.
                DataSet ds = _itemDI.GetItemUnitListRe(req);
                // A null DataSet gives a successful result with null data, but a DataSet with no
                // tables throws on Tables[0], which the catch turns into a "-9" failure.
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 查询项目单位列表
        /// </summary>
        /// <param name="itemno">代码</param>
        /// <uri>MaPr_GetItemUnitList2?itemno</uri>
        public ReturnModel<DataTable> GetItemUnitList2(GetItemUnitList2Req req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // Only ItemNo is forwarded; other request fields play no part in this query.
                DataSet ds = _itemDI.GetItemUnitList2(req.ItemNo);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 查询项目辅助码列表
        /// </summary>
        /// <param name="itemno">代码</param>
        /// <uri>MaPr_GetItemSubnoList?itemno</uri>
        public ReturnModel<DataTable> GetItemSubnoList(GetItemSubnoListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // The subno list is looked up by item number alone, the same key GetItemInfo2 uses
                // for its subno part.
                DataSet ds = _itemDI.GetItemSubnoList(req.ItemNo);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 查询销售出库单据列表v20.4.28.0
        /// </summary>
        /// <param name="branchno">门店</param>
        /// <param name="showall">显示全部（按条码录入+参数启用按品牌录入）</param>
        /// <uri>MaPr_GetClerList?branchno</uri>
        public ReturnModel<DataTable> GetClerList(GetClerListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // ShowAll is forwarded unchanged and the data layer decides which rows it adds.
                DataSet ds = _itemDI.GetClerList(req.BranchNo, req.ShowAll);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 项目单位资料新增或修改V2.04.23.1
        /// </summary>
        /// <remarks>
        /// 参数说明：
        ///   复制修改比率规则：小单位-->大单位比率为1/比率，
        ///                    大单位-->小单位比率等于比率
        /// </remarks>
        /// <uri>MaPr_UpdateItemUnit?itemno+unitno+rate+rowversion</uri>
        public ReturnModel<JObject> UpdateItemUnit(UpdateItemUnitReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> rmRes = new ReturnModel<JObject>();
            try
            {
                // The whole request, including its row version, goes to the data layer in one
                // call.
                DataSet ds = _itemDI.UpdateItemUnit(req);
                // Only the first table is passed through FirstOrDefaultToJObject, so the caller
                // receives a single JSON object rather than the table.
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]?.FirstOrDefaultToJObject());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 校验辅助码是否已经存在
        /// </summary>
        /// <uri>MaPr_CheckItemSubno?subno</uri>
        public ReturnModel<DataTable> CheckItemSubno(CheckItemSubnoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // Whatever rows the data layer returns for the subno are handed back as a table;
                // this method draws no yes-or-no conclusion from them.
                DataSet ds = _itemDI.CheckItemSubno(req);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 查询项目信息、项目单位、项目辅助码1、库存
        /// </summary>
        /// <uri>MaPr_GetItemInfo2?itemno</uri>
        public ReturnModel<GetItemInfo2Resp> GetItemInfo2(GetItemInfo2Req req, bool isWcfDuplex = false)
        {
            ReturnModel<GetItemInfo2Resp> rmRes = new ReturnModel<GetItemInfo2Resp>();

            try
            {
                // Three separate queries are made in sequence; if any of them throws, nothing is
                // returned and the whole call fails with "-9".
                DataSet dsUnitList = _itemDI.GetItemUnitList2(req.ItemNo);
                DataSet dsSubnoList = _itemDI.GetItemSubnoList(req.ItemNo);
                DataSet dsItemInfo = _itemDI.GetItemInfo2(req.ItemNo, req.BranchNo);

                // Each part is null-checked on its own, so a null DataSet leaves just that member
                // null while the other parts are still returned.
                GetItemInfo2Resp getItemInfo = new GetItemInfo2Resp
                {
                    ItemUnitList = dsUnitList?.Tables[0],
                    ItemSubnoList = dsSubnoList?.Tables[0],
                    ItemInfo = dsItemInfo?.Tables[0]?.FirstOrDefaultToJObject(),
                };
                return CommonDealReturnModel.Success(rmRes, getItemInfo);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<GetItemInfo2Resp>(rmRes, "-9", ex.Message, null);
            }
        }

        #endregion

        #region Basis基础资料

        /// <summary>
        /// 获取操作员列表
        /// </summary>
        public ReturnModel<DataTable> GetOperatorList(MaPrGetOperatorListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                DataSet ds;

                // RowVersion doubles as a mode flag: the value "isAddVip" on a ZhongTai deployment
                // switches the source of operators from the database to the ZhongTai store-clerk
                // service for the branch.
                if (req.RowVersion == "isAddVip" && ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    ReturnModel<List<storeClerkResp>> rm = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiGetStoreClerk(req.BranchNo);
                    if (rm.Success)
                    {
                        // The clerk list is reshaped into a table with the same three column names
                        // the caller reads, so both sources look alike to it.
                        DataTable driverTable = new DataTable();
                        driverTable.Columns.Add("OperGrant");
                        driverTable.Columns.Add("OperId");
                        driverTable.Columns.Add("OperName");
                        // If the service reports success but Data is null, this loop throws and
                        // the catch returns a "-9" failure.
                        foreach (storeClerkResp storeClerkResp in rm.Data)
                        {
                            DataRow row = driverTable.NewRow();
                            // Every clerk from the service gets the same fixed OperGrant string;
                            // the service response carries no grant value of its own.
                            row["OperGrant"] = "11111111";
                            row["OperId"] = storeClerkResp.id;
                            row["OperName"] = storeClerkResp.name;
                            driverTable.Rows.Add(row);
                        }
                        return CommonDealReturnModel.Success(rmRes, driverTable);
                    }
                    else
                    {
                        // A failed service call keeps the service's own status number and message
                        // instead of the generic "-9".
                        return CommonDealReturnModel.Fail<DataTable>(rmRes, rm.StatusNo, rm.Message, null);
                    }
                }

                // Without ZhongTai the "isAddVip" marker must not reach the database query, so it
                // is replaced with "-1" before the lookup.
                if (req.RowVersion == "isAddVip" && !ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    req.RowVersion = "-1";
                }
                ds = _personDI.GetOperatorList(req.BranchNo, req.RowVersion);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 查询操作员
        /// </summary>
        /// <uri>MaPr_GetOperatorById?branchno+rowversion+operid</uri>
        public ReturnModel<MaPrGetOperatorListResp> GetOperatorById(GetOperatorByIdReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrGetOperatorListResp> rmRes = new ReturnModel<MaPrGetOperatorListResp>();
            try
            {
                // The full operator list for the branch and row version is loaded and then
                // filtered in memory by OperId.
                List<MaPrGetOperatorListResp> result = _personDI.GetOperatorList2(req.BranchNo, req.RowVersion);
                // No matching operator still counts as success, with null data; with duplicate
                // OperIds the first one in list order is returned.
                return CommonDealReturnModel.Success(rmRes, result?.Where(r => r.OperId == req.OperId)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrGetOperatorListResp>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 根据门店号获取操作员详情
        /// </summary>
        public ReturnModel<List<MaPrGetOperGrantResp>> GetOperGrant(MaPrGetOperGrantReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetOperGrantResp>> rmRes = new ReturnModel<List<MaPrGetOperGrantResp>>();
            try
            {
                // Branch, app version and operator id are handed straight to the data layer, and
                // its list is returned without changes.
                return CommonDealReturnModel.Success(rmRes, _personDI.GetOperGrant(req.BranchNo, req.AppVersion, req.OperId));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetOperGrantResp>>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取结算方式列表
        /// </summary>
        public ReturnModel<List<MaPrGetPaymentListResp>> GetPaymentList(MaPrGetPaymentListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetPaymentListResp>> rmRes = new ReturnModel<List<MaPrGetPaymentListResp>>();
            try
            {
                // The request is passed whole to the basis data object and the resulting list
                // becomes the data.
                return CommonDealReturnModel.Success(rmRes, this._basisDI.GetPaymentList(req));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetPaymentListResp>>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取结算方式列表
        /// </summary>
        public ReturnModel<DataTable> GetPaymentListsPay(GetPaymentListsPayReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // The same basis data object serves this variant, but it returns a DataSet, so the
                // caller gets its first table instead of a typed list.
                DataSet ds = _basisDI.GetPaymentListsPay(req);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 地区资料列表
        /// </summary>
        public ReturnModel<DataTable> GetRegionList(MaPrGetRegionListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> rmRes = new ReturnModel<DataTable>();
            try
            {
                // Region rows come back as the first table of the data layer's result.
                DataSet ds = _basisDI.GetRegionList(req);
                return CommonDealReturnModel.Success(rmRes, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rmRes, "-9", ex.Message, null);
            }
        }

        #endregion
        #region Sales销售流水


        /// <summary>
        /// 保存销售外卖流水单(pos client专用)
        /// </summary>
        public ReturnModel<MaPrInsertTicketOrderResp> InsertTicketOrder(MaPrInsertTicketOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertTicketOrderResp> rmRes = new ReturnModel<MaPrInsertTicketOrderResp>();

            // The lock object is looked up by the sheet number, so concurrent saves of the same
            // sheet share one object while saves of different sheets do not block each other.
            LockObj lk = LockHelper.GetLock(req.Master.SheetNo);

            // Monitor.Enter blocks until no other thread holds this sheet's lock.
            Monitor.Enter(lk);

            // An expiry that is set and still in the future means a save of this sheet is marked
            // as in progress within the last 3 seconds, so this request is refused.
            if (lk.ExpireDate != null && lk.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertTicketOrderResp>(rmRes, "-9", "3s内不能重复保存");
            }

            // Marks the sheet as busy for 3 seconds from now; the finally block clears the mark
            // once this save ends.
            lk.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                // CheckReCall looks for an existing record of this sheet number in the sales
                // ticket master table; a non-null result is taken to mean the order was already
                // generated.
                UpFlagStatusResp keepResp = _cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_ticket_master");


                if (keepResp != null)
                {
                    // Status "-31" is distinct from the generic "-9" and also returns the existing
                    // sheet number from Memo, so the client can tell an existing order apart from
                    // a failure.
                    return CommonDealReturnModel.Fail<MaPrInsertTicketOrderResp>(rmRes, "-31", $"单据已生成，单号{keepResp.Memo}，请确认", new MaPrInsertTicketOrderResp() { SheetNo = keepResp.Memo });
                }

                //删除单头
                _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_master", "sheetNo", req.Master.SheetNo);
                // Deleting the master row by sheet number before inserting turns a repeated
                // submission into a replacement rather than a duplicate row.
                _salesDI.InsertSalesTicketMaster(req.Master);
                //删除单身
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    // Old detail rows are deleted only when new details are supplied; with a null
                    // or empty Detail list any stored detail rows for the sheet stay as they are.
                    _cyravanDI.DeleteRowByColumn("ma_t_sales_ticket_detail", "sheetNo", req.Master.SheetNo);
                    foreach (MaTSalesTicketDetail detail in req.Detail)
                    {
                        _salesDI.InsertSalesTicketDetail(detail);
                    }
                }

                // After the rows are written, the data layer is called with the sheet number and
                // its first result, or null if none, becomes the response.
                return CommonDealReturnModel.Success(rmRes, _salesDI.InsertTicketOrder(req.Master.SheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertTicketOrderResp>(rmRes, "-9", ex.Message, null);
            }
            finally
            {
                // Clearing the expiry before releasing the monitor lets the next save of the same
                // sheet proceed as soon as this one finishes.
                lk.ExpireDate = null;
                Monitor.Exit(lk);
            }
        }

        /// <summary>
        /// 查询销售原始流水
        /// </summary>
        /// <param name="starttime">开始日期</param>
        /// <param name="endtime">结束日期</param>
        /// <param name="operid">服务员</param>
        /// <param name="custno">客户编码</param>
        /// <uri>MaPr_GetSalesOrderOriList?starttime+endtime+operid+custno</uri>
        public ReturnModel<List<MaPrGetSalesOrderOriListResp>> GetSalesOrderOriList(MaPrGetSalesOrderOriListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetSalesOrderOriListResp>> rmRes = new ReturnModel<List<MaPrGetSalesOrderOriListResp>>();

            try
            {
                // The dates, operator and customer number from the request are passed in this
                // order, matching the parameter list in the summary above.
                return CommonDealReturnModel.Success(rmRes, _salesDI.GetSalesOrderOriList(req.BeginDate, req.EndDate, req.OperId, req.CustNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSalesOrderOriListResp>>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取同步流水单(pos client专用)
        /// </summary>
        public ReturnModel<List<MaPrGetSalesOriListResp>> GetSalesOriList(MaPrGetSalesOriListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetSalesOriListResp>> rmRes = new ReturnModel<List<MaPrGetSalesOriListResp>>();

            try
            {
                // Uses the same four filters as GetSalesOrderOriList but a different data-layer
                // query and result type.
                return CommonDealReturnModel.Success(rmRes, _salesDI.GetSalesOriList(req.BeginDate, req.EndDate, req.OperId, req.CustNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSalesOriListResp>>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 审核销售单
        /// </summary>
        public ReturnModel<string> ApproveSalesOrder(MaPrApproveSalesOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> rmRes = new ReturnModel<string>();

            try
            {
                // The integer returned by the data layer is sent back as a string without being
                // interpreted here.
                int result = _salesDI.ApproveSalesOrder(req.OperId, req.SheetNo);
                return CommonDealReturnModel.Success(rmRes, result.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rmRes, "-9", ex.Message, null);
            }
        }

        #endregion

        #region 获取设备编号
        /// <summary>
        /// 获取设备编号或管理员密码(client专用)
        /// </summary>
        public ReturnModel<MaDeviceImeiResp> GetMachineCode(GetMachineCodeReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaDeviceImeiResp> rmRes = new ReturnModel<MaDeviceImeiResp>();

            try
            {
                // Empty or whitespace-only IMEI values are rejected before the data layer is
                // called.
                if (string.IsNullOrWhiteSpace(req.Imei))
                {
                    return CommonDealReturnModel.Fail<MaDeviceImeiResp>(rmRes, "-9", "获取设备编号时，imei不能为空");
                }
                // The data layer already builds the ReturnModel, so its status and message reach
                // the caller without being wrapped again.
                return _cyravanDI.GetMachineCode(req);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaDeviceImeiResp>(rmRes, "-9", ex.Message, null);
            }
        }
        #endregion


        #region common

        /// <summary>
        /// 获取数据库服务器当前时间
        /// </summary>
        public ReturnModel<string> GetSqlServerTime(SqlServerTimeReq req, bool isWcfDuplex = false)
        {
            // The time comes from DateTime.Now of the process running this code and is formatted
            // with a 24-hour clock to whole seconds; there is no try block here, and no status
            // fields are set on the model.
            return new ReturnModel<string>
            {
                Data = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
        }

        #endregion

        #region hardware硬件


        /// <summary>
        /// 获取机柜物理编码
        /// </summary>
        /// <param name="cashierno">机柜编号如果，传入则查询按编号的</param>
        /// <uri>MaPr_GetCashier?cashierno</uri>
        public ReturnModel<List<MaPrGetCashierResp>> GetCashier(MaPrGetCashierReq req, bool isWcfDuplex = false)
        {
            ReturnModel<List<MaPrGetCashierResp>> rmRes = new ReturnModel<List<MaPrGetCashierResp>>();
            try
            {
                // The data layer takes row version first and branch second; the order here must
                // match its parameter list.
                return CommonDealReturnModel.Success(rmRes, _personDI.GetCashierList(req.RowVersion, req.BranchNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetCashierResp>>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取机柜物理编码
        /// </summary>
        /// <param name="cashierno">机柜编号如果，传入则查询按编号的</param>
        /// <uri>MaPr_GetCashier?cashierno</uri>
        public ReturnModel<MaPrGetCashierResp> GetCashierByCashierNo(GetCashierByCashierNoReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrGetCashierResp> rmRes = new ReturnModel<MaPrGetCashierResp>();
            try
            {
                // The whole cashier list for the row version and branch is loaded and then
                // filtered in memory.
                List<MaPrGetCashierResp> result = _personDI.GetCashierList(req.RowVersion, req.BranchNo);
                // The request's CashierNo is matched against each row's CashierId; no match gives
                // success with null data, and with duplicates the first row in list order wins.
                return CommonDealReturnModel.Success(rmRes, result?.Where(r => r.CashierId == req.CashierNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrGetCashierResp>(rmRes, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 注册湘猫
        /// </summary>
        public ReturnModel<string> RegeditCash(MaPrRegeditCashReq req, bool isWcfDuplex = false)
        {
            ReturnModel<String> rmRes = new ReturnModel<String>();
            try
            {
                // The IMEI is the only input; the returned string is used as the registration
                // result.
                string logicId = _personDI.RegeditCash(req.IMEI);
                // Both null and empty strings count as no result from the data layer, which is
                // reported as failure "-9" with an empty string as data.
                if (!string.IsNullOrEmpty(logicId))
                {
                    return CommonDealReturnModel.Success(rmRes, logicId, null, 1, "成功");
                }
                else
                {
                    return CommonDealReturnModel.Fail(rmRes, "-9", "过程无返回", "");
                }
            }
            catch (System.Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // Unlike the other handlers, this failure call passes no data argument.
                return CommonDealReturnModel.Fail(rmRes, "-9", ex.Message);
            }
        }


        #endregion
    }
}
