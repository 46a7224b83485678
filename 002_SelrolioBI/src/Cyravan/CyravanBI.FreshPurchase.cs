/*
 * Exposes fresh-produce ordering, store stocktaking and market template operations as wrappers
 * over the data objects _salesDI, _basisDI and _cyravanDI. Most methods pass the request to one
 * data call, pick tables out of the returned DataSet by position and wrap them in a ReturnModel.
 * Every catch logs to _sysLogChannel and returns code "-9" with the exception message. The two
 * stocktaking submits do more: they serialize work per sheet number with a lock object and a
 * three-second stamp, can rebuild the request page by page over HTTP when isWcfDuplex is set,
 * remap the sheet number, refuse sheets that were already generated, and replace stored rows
 * before the final insert call.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Threading;
using System.Linq;
using System.Collections.Generic;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        #region 生鲜订货-订单
        /// <summary>
        /// 生鲜领用单据-明细
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillPsDetail(GetFreashPrBillPsDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                // The DataSet is trusted to hold at least one table; if it holds none, Tables[0]
                // throws inside the try and the caller gets a "-9" failure instead of an empty
                // table.
                DataSet dataSet = _salesDI.GetFreashPrBillPsDetail(req);
                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货-采购计划重新获取数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetFreashPrBillPurchaseBill(GetFreashPrBillPurchaseBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> model = new ReturnModel<object>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillPurchaseBill(req);
                // Succeeds with no payload only when the first table exists but has no rows. A
                // null DataSet makes this test false, so execution goes on to Tables[1], which
                // throws and is reported as "-9" through the catch.
                if (dataSet?.Tables[0] != null && (dataSet?.Tables[0]?.Rows == null || dataSet?.Tables[0]?.Rows?.Count == 0))
                {
                    return CommonDealReturnModel.Success<object>(model);
                }
                // The result set is positional: table 1 holds per-item extension rows, table 0 the
                // items, table 2 the branches. Reordering the query's result sets would silently
                // mismatch these conversions.
                List<GetFreashPrBillPurchaseBillResp2> itemExtInfoLs = ReflectionHelper.DataTableToList<GetFreashPrBillPurchaseBillResp2>(dataSet.Tables[1]);

                List<GetFreashPrBillPurchaseBillResp3> itemLs = ReflectionHelper.DataTableToList<GetFreashPrBillPurchaseBillResp3>(dataSet.Tables[0]);

                // Attaches to each item the extension rows with the same ItemId. The item id is
                // trimmed first, so an item "A01 " becomes "A01" and matches extension rows whose
                // ItemId is exactly "A01". Extension ids are compared as they are, untrimmed. This
                // is a linear scan per item, so the cost grows with items × extension rows.
                itemLs.ForEach(x =>
                {
                    x.ItemId = x.ItemId?.Trim();
                    x.ItemExtInfo = itemExtInfoLs?.Where(r => (r.ItemId == x.ItemId?.Trim()))?.ToList();
                });

                // BranchList stays a raw DataTable while ItemList is the typed list built above
                // with its nested extension info.
                GetFreashPrBillPurchaseBillResp resp = new GetFreashPrBillPurchaseBillResp()
                {
                    BranchList = dataSet.Tables[2],
                    ItemList = itemLs,
                };

                return CommonDealReturnModel.Success<object>(model, resp);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<object>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜采购单获取数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetFreashPrBillPurchaseOrder(GetFreashPrBillPurchaseOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> model = new ReturnModel<object>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillPurchaseOrder(req);
                // The anonymous property names OrderList and ItemList are the keys the caller
                // receives. Table 0 and table 1 must both be present, or indexing throws and the
                // call returns "-9".
                return CommonDealReturnModel.Success<object>(model, new { OrderList = dataSet.Tables[0], ItemList = dataSet.Tables[1] });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<object>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜领用单线下获取数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetFreashPrBillPipsOrder(GetFreashPrBillPipsOrderReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> model = new ReturnModel<object>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillPipsOrder(req);
                // Same positional pattern: table 0 becomes PipsList and table 1 PipsItemList.
                return CommonDealReturnModel.Success<object>(model, new { PipsList = dataSet.Tables[0], PipsItemList = dataSet.Tables[1] });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<object>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货-采购计划保存
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> InsertFreashPrBillPr(InsertFreashPrBillPrReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                DataSet dataSet = _salesDI.InsertFreashPrBillPr(req);
                // Returns whatever the save procedure puts in its first result table, unchanged.
                return CommonDealReturnModel.Success<DataTable>(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货-领用单保存
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<JObject> InsertFreashPrBillPips(InsertFreashPrBillPipsReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> model = new ReturnModel<JObject>();
            try
            {
                DataSet dataSet = _salesDI.InsertFreashPrBillPips(req);
                // Only the first table is returned, reduced through FirstOrDefaultToJObject to a
                // single object rather than a row set.
                return CommonDealReturnModel.Success<JObject>(model, dataSet.Tables[0].FirstOrDefaultToJObject());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 重新获取采购监控
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetFreashPrBillCpReport(GetFreashPrBillCpReportReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> model = new ReturnModel<object>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillCpReport(req);

                // Five result sets are expected in a fixed order: 0 master (reduced to one
                // object), 1 branches, 2 items, 3 classes, 4 details. A missing table throws and
                // yields "-9".
                return CommonDealReturnModel.Success<object>(model,
                    new { Master = dataSet.Tables[0].FirstOrDefaultToJObject(), BranchList = dataSet.Tables[1], ItemList = dataSet.Tables[2], ClsList = dataSet.Tables[3], DetailList = dataSet.Tables[4] });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<object>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货修改状态
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<JObject> UpdateFreashPrBillStatus(UpdateFreashPrBillStatusReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> model = new ReturnModel<JObject>();
            try
            {
                DataSet dataSet = _salesDI.UpdateFreashPrBillStatus(req);
                // The status update reports back through the first table, reduced to one object
                // like the other save calls.
                return CommonDealReturnModel.Success<JObject>(model, dataSet.Tables[0].FirstOrDefaultToJObject());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 采购监控报表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillCpReportList(GetFreashPrBillCpReportListReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillCpReportList(req);
                // The report list is returned as the raw first table.
                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货监控报表明细信息
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<JObject> GetFreashPrBillCpReportBill(GetFreashPrBillCpReportBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> model = new ReturnModel<JObject>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillCpReportBill(req);
                // The bill detail is reduced to a single object from the first table.
                return CommonDealReturnModel.Success<JObject>(model, dataSet.Tables[0].FirstOrDefaultToJObject());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(model, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 生鲜订货-采购计划重新获取数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetFreashPrBillPurchaseBillCls(GetFreashPrBillPurchaseBillReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                DataSet dataSet = _salesDI.GetFreashPrBillPurchaseBillCls(req);
                // Uses the same request type as GetFreashPrBillPurchaseBill but a different data
                // call, and returns only its first table.
                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(model, "-9", ex.Message);
            }
        }
        #endregion

        #region 盘点
        /// <summary>
        /// Reads back the outcome of a previously submitted order. The first row's Msg, when
        /// non-empty, holds a complete serialized ReturnModel. If no row or no message exists yet,
        /// the caller gets code "1" with a "processing" message and can poll again.
        /// </summary>
        public ReturnModel<MaPrInsertStocktakingResp> GetOrderStateResult(OrderStateReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertStocktakingResp> model = new ReturnModel<MaPrInsertStocktakingResp>();
            try
            {
                List<OrderStatesResult> list = _salesDI.GetOrderStateResult(req);
                OrderStatesResult model2 = list?.FirstOrDefault();
                if (model2 != null && !string.IsNullOrEmpty(model2.Msg))
                {
                    // Msg is parsed with ToJsonT into a ReturnModel and returned as is. Its code,
                    // message and data come from the stored text, not from model.
                    return model2.Msg.ToJsonT<ReturnModel<MaPrInsertStocktakingResp>>();
                }
                // Code "1" here marks "not finished yet". It is kept separate from "-9", which
                // this method returns only when an exception is thrown.
                return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(model, "1", "正在处理中...");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(model, "-9", ex.Message);
            }
        }
        /// <summary>
        /// 门店盘点提交
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertStocktakingResp> InsertStocktaking3(MaPrInsertStocktakingReq req, bool isWcfDuplex = false)
        {
            // The same model object is filled on success and returned at the end of the method.
            // Early returns build their result from it through Fail instead.
            ReturnModel<MaPrInsertStocktakingResp> model = new ReturnModel<MaPrInsertStocktakingResp>();

            // The lock object is obtained by master sheet number, so submits for the same sheet
            // wait on each other while different sheets proceed independently. req.Master must be
            // non-null here, and this line runs outside the try block.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockobj);
            // After the monitor is held, a stamp that is set and not yet past refuses the save
            // with "-9". Otherwise the stamp is set three seconds ahead. The finally block clears
            // it when the work ends.
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(model, "-9", "3s内不能重复保存");
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                if (isWcfDuplex)
                {
                    MaPrInsertStocktakingReq reqFrom = new MaPrInsertStocktakingReq(); //分页从线下获取数据，防止表体为特别多的数据时造成的速度慢的问题

                    // Ceiling division gives the page count. For example, 250 details with
                    // PageSize 100 gives 2 pages plus 1 for the remainder of 50, so pages 0, 1 and
                    // 2 are fetched. A PageSize of 0 throws DivideByZeroException, which the catch
                    // reports as "-9".
                    int total = req.DetailTotalCount / req.PageSize; //每页条数PageSize*total
                    if (req.DetailTotalCount % req.PageSize > 0) total++;
                    for (int i = 0; i < total; i++)
                    {
                        // The same req object is re-posted for each page with only PageIndex
                        // changed. The remote side uses that index to decide which slice of
                        // details it returns.
                        req.PageIndex = i;
                        //线下前置获取方法
                        string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistantCallBack/InsertStocktaking3";
                        Dictionary<string, string> header = new Dictionary<string, string>();
                        header.Add("token", _sysLogChannel.Channel);    //这里是线上传过来线程号，相当于web的ID
                        // PostHttp yields a success flag and the parsed response. A false flag is
                        // turned into an exception, so any failed page aborts the whole submit
                        // with "-9" and the lock is released in finally.
                        var tuple = HttpHelper.PostHttp<MaPrInsertStocktakingReq>(_sysLogChannel, url, req, header);
                        if (!tuple.Item1)
                        {
                            throw new Exception("post请求异常");
                        }
                        // Master is overwritten on every page, so the master from the last page
                        // wins. Details are appended in page order to build the full set.
                        reqFrom.Master = tuple.Item2?.Master;
                        reqFrom.Detail.AddRange(tuple.Item2?.Detail);

                    }
                    // From here on the method works only on the rebuilt request. Paging fields of
                    // the original request are no longer used.
                    req = reqFrom;
                }

                // Looks up a replacement sheet number for this master table. It must run before
                // the recall check, deletes and inserts so that all of them act on the same
                // number.
                var sheetNoT = _cyravanDI.GetOrderErpSheetNo(req.Master.SheetNo, "ma_t_stocktaking_master");
                if (!string.IsNullOrWhiteSpace(sheetNoT))
                {
                    //重新赋值
                    req.Master.SheetNo = sheetNoT;
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        // Detail rows carry their own SheetNo, so they are rewritten to match the
                        // master. Otherwise they would be inserted under the old number.
                        req.Detail.ForEach(item => { item.SheetNo = req.Master.SheetNo; });
                    }
                }
                // A non-null result means the sheet was already generated. The "-31" response
                // carries the sheet number so the client can tell which existing document blocked
                // the save.
                if (_cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_stocktaking_master") != null)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(model, "-31",
                        $"单据已生成，单号{req.Master.SheetNo}，请确认",
                        new MaPrInsertStocktakingResp { SheetNo = req.Master.SheetNo });
                }
                // Existing master and detail rows for the sheet are deleted before inserting. This
                // makes a resubmit replace earlier partial data instead of duplicating it. Master
                // goes in before detail.
                _cyravanDI.DeleteRowByColumn("ma_t_stocktaking_master", "sheetNo", req.Master.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_stocktaking_detail", "sheetNo", req.Master.SheetNo);

                _salesDI.InsertStocktakingMaster(req.Master);//新增主表
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _salesDI.InsertStocktakingDetail(req.Detail); //新增表体
                }

                // The final data call runs after both inserts, keyed only by sheet number. Its
                // first row becomes the payload, and a null list leaves the payload null.
                CommonDealReturnModel.Success(model, _salesDI.InsertStocktaking(req.Master.SheetNo)?.FirstOrDefault());

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(model, "-9", ex.Message);
            }
            finally
            {
                // The stamp is cleared before the monitor is released, so the next caller waiting
                // on this sheet does not see a stale three-second window.
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }

            // Reached only on the success path. The catch and the recall check return earlier.
            return model;
        }

        /// <summary>
        /// 门店盘点提交(快速盘点）
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertFastStocktakingResp> InsertFastStocktaking3(MaPrInsertFastStocktakingReq req, bool isWcfDuplex = false)
        {
            // Fast stocktaking follows the same flow as InsertStocktaking3, with its own request
            // and response types, its own callback endpoint and the ma_t_fast_stocktaking tables.
            ReturnModel<MaPrInsertFastStocktakingResp> model = new ReturnModel<MaPrInsertFastStocktakingResp>();

            // Locks by master sheet number outside the try, just like the standard stocktaking
            // submit.
            var lockobj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockobj);
            if (lockobj.ExpireDate != null && lockobj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(model, "-9", "3s内不能重复保存");
            }
            lockobj.ExpireDate = DateTime.Now.AddSeconds(3);
            try
            {
                if (isWcfDuplex)
                {
                    MaPrInsertFastStocktakingReq reqFrom = new MaPrInsertFastStocktakingReq(); //分页从线下获取数据，防止表体为特别多的数据时造成的速度慢的问题

                    // Page count by ceiling division. For example, 7 details with PageSize 3 gives
                    // 2 pages plus 1, so three posts are made. PageSize 0 fails as "-9".
                    int total = req.DetailTotalCount / req.PageSize; //每页条数PageSize*total
                    if (req.DetailTotalCount % req.PageSize > 0) total++;
                    for (int i = 0; i < total; i++)
                    {
                        req.PageIndex = i;
                        //线下前置获取方法
                        string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistantCallBack/InsertFastStocktaking3";
                        Dictionary<string, string> header = new Dictionary<string, string>();
                        header.Add("token", _sysLogChannel.Channel);    //这里是线上传过来线程号，相当于web的ID
                        // Each page is posted to the fast-stocktaking callback endpoint with the
                        // channel token header. A false success flag aborts the loop through an
                        // exception.
                        var tuple = HttpHelper.PostHttp<MaPrInsertFastStocktakingReq>(_sysLogChannel, url, req, header);
                        if (!tuple.Item1)
                        {
                            throw new Exception("post请求异常");
                        }
                        // The last page's master is kept, and details from all pages are
                        // concatenated in order.
                        reqFrom.Master = tuple.Item2?.Master;
                        reqFrom.Detail.AddRange(tuple.Item2?.Detail);
                    }
                    req = reqFrom;
                }

                // The sheet number lookup targets the fast master table, so mappings for standard
                // and fast stocktaking are kept apart.
                var sheetNoT = _cyravanDI.GetOrderErpSheetNo(req.Master.SheetNo, "ma_t_fast_stocktaking_master");
                if (!string.IsNullOrWhiteSpace(sheetNoT))
                {
                    //重新赋值
                    req.Master.SheetNo = sheetNoT;
                    if (req.Detail != null && req.Detail.Count > 0)
                    {
                        req.Detail.ForEach(item => { item.SheetNo = req.Master.SheetNo; });
                    }
                }
                // An already generated fast sheet is refused with "-31", and the response echoes
                // its number.
                if (_cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_fast_stocktaking_master") != null)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(model, "-31",
                        $"单据已生成，单号{req.Master.SheetNo}，请确认",
                        new MaPrInsertFastStocktakingResp { SheetNo = req.Master.SheetNo });
                }
                // Stored fast master and detail rows are cleared first so the insert sequence
                // below writes a complete, non-duplicated sheet.
                _cyravanDI.DeleteRowByColumn("ma_t_fast_stocktaking_master", "sheetNo", req.Master.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_fast_stocktaking_detail", "sheetNo", req.Master.SheetNo);

                _salesDI.InsertFastStocktakingMaster(req.Master);//新增主表
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    _salesDI.InsertFastStocktakingDetail(req.Detail); //新增表体
                }

                // The final call is keyed by the possibly remapped sheet number. Its first row
                // becomes the payload of the returned model.
                CommonDealReturnModel.Success(model, _salesDI.InsertFastStocktaking(req.Master.SheetNo)?.FirstOrDefault());

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertFastStocktakingResp>(model, "-9", ex.Message);
            }
            finally
            {
                // Clearing the stamp and releasing the monitor happen on both the success path and
                // the failure path.
                lockobj.ExpireDate = null;
                Monitor.Exit(lockobj);
            }

            return model;
        }
        #endregion

        #region 菜市场
        /// <summary>
        /// 获取批发/零售模板列表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetTemplateList(BusinessTemplateReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                // Template lists come from _basisDI rather than _salesDI. Only the first table is
                // returned.
                DataSet dataSet = _basisDI.GetTemplateList(req);

                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(model, "-9", ex.Message);
            }

        }

        /// <summary>
        /// 获取有效门店列表仓位
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetBranchTemplateList(BusinessTemplateReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                // Branch templates follow the same single-table pattern as GetTemplateList.
                DataSet dataSet = _basisDI.GetBranchTemplateList(req);

                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(model, "-9", ex.Message);
            }

        }         /// <summary>
        /// 获取菜市场商品模板列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetItemTemplateList(BusinessTemplateReq req, bool isWcfDuplex = false)
        {
            // The row limit depends on the path of the call: CloudApiQueryCount when isWcfDuplex
            // is true, MiddlewareApiQueryCount otherwise. This runs before the try, so a failure
            // reading customer configuration, or a null req, reaches the caller as an exception
            // rather than a "-9" result.
            if (isWcfDuplex)
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.CloudApiQueryCount;//等于0查询全部        
            }
            else
            {
                req.QueryCount = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;//等于0查询全部
            }
            ReturnModel<DataTable> model = new ReturnModel<DataTable>();
            try
            {
                // The request, now carrying the chosen QueryCount, goes to the item template
                // query, and only its first table is returned.
                DataSet dataSet = _basisDI.GetItemTemplateList(req);

                return CommonDealReturnModel.Success(model, dataSet.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(model, "-9", ex.Message);
            }

        }
        #endregion
    }
}
