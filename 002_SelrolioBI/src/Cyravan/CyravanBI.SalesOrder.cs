/*
 * Saves work orders and sales returns, and serves a set of read-only lookups: branches, customers,
 * suppliers, prices, barcodes, units, sales orders and returns. Each lookup calls one data-access
 * object (_basisDI, _personDI, _itemDI or _salesDI), passes the result to
 * CommonDealReturnModel.Success, and on an exception logs it to _sysLogChannel and fails with code
 * -9 and the exception message. The two save methods take a lock object keyed by SheetNo and check
 * whether the sheet was already generated. They then replace the master and detail rows and finish
 * with a call keyed by SheetNo. Three price and brand lookups first overwrite req.QueryCount from
 * the customer configuration, choosing by isWcfDuplex.
 */
namespace Selrolio.BI.Cyravan
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using Selrolio.Lib.Helper;
    using Selrolio.Model.Erp.Cyravan;
    using Selrolio.Model.Sys;

    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 保存工单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrWorkOrderResp> InsertWorkOrder(MaPrWorkOrderReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<MaPrWorkOrderResp>();
            // LockHelper hands out a lock object for req.Master.SheetNo, and Monitor.Enter blocks
            // while another thread holds that object. Its ExpireDate carries the save window
            // between the check below and the finally block. A null req.Master throws here, before
            // the try, so that exception reaches the caller rather than becoming a -9 result.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockObj);
            // A set ExpireDate that has not yet passed refuses the save with code -9. A null
            // ExpireDate, or one already in the past, lets the save go ahead.
            if (lockObj.ExpireDate != null && lockObj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrWorkOrderResp>(rm, "-9", "3s内不能重复保存", null);
            }
            // Marks the sheet as being saved until three seconds from now. The finally block sets
            // it back to null when the try ends, whether the save succeeded, failed or returned
            // early inside the try.
            lockObj.ExpireDate = DateTime.Now.AddSeconds(3);//锁定3s
            try
            {
                // CheckReCall looks up SheetNo against the work-order master table. A non-null
                // result means a sheet was already generated, and its Memo holds that sheet
                // number. The number goes back both in the -31 message and in the response's
                // SheetNo, so the client can find the existing sheet instead of saving again.
                var upFlag = this._cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_WorkOrder_master");
                if (upFlag != null)
                {
                    return CommonDealReturnModel.Fail<MaPrWorkOrderResp>(rm, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrWorkOrderResp() { SheetNo = upFlag.Memo });
                }
                // Deleting any stored master row with this SheetNo before inserting makes a
                // resubmitted sheet replace its earlier version rather than adding a second row.
                this._cyravanDI.DeleteRowByColumn("ma_t_WorkOrder_master", "SheetNo", req.Master.SheetNo);
                this._salesDI.InsertWorkOrderMaster(req.Master);
                // Product rows are cleared and rewritten only when the request carries at least
                // one. A null or empty Product list leaves any stored product rows for this sheet
                // as they were. Items are inserted one at a time in list order.
                if (req.Product != null && req.Product.Count > 0)
                {
                    this._cyravanDI.DeleteRowByColumn("ma_t_WorkOrder_detail_Product", "SheetNo", req.Master.SheetNo);
                    foreach (var item in req.Product)
                    {
                        this._salesDI.InsertWorkOrderProduct(item);
                    }
                }
                // Material rows follow the same rule as product rows: they are replaced only when
                // the request has a non-empty list, and are otherwise left untouched.
                if (req.Material != null && req.Material.Count > 0)
                {
                    this._cyravanDI.DeleteRowByColumn("ma_t_WorkOrder_detail_Material", "SheetNo", req.Master.SheetNo);
                    foreach (var item in req.Material)
                    {
                        this._salesDI.InsertWorkOrderMaterial(item);
                    }
                }
                // InsertWorkOrder runs only after the master and detail rows are written, and the
                // first element of its result becomes the response data. A null result or an empty
                // sequence gives null data. rm is handed to Success here and returned after the
                // finally block releases the lock.
                CommonDealReturnModel.Success(rm, this._salesDI.InsertWorkOrder(req.Master.SheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                // Any failure in the check, delete or insert steps is logged and returned as code
                // -9 with the exception text. Rows written before the failure are not removed in
                // this method.
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrWorkOrderResp>(rm, "-9", ex.Message, null);
            }
            finally
            {
                // ExpireDate is cleared before Monitor.Exit, so the next thread to acquire this
                // lock finds no active window.
                lockObj.ExpireDate = null;
                Monitor.Exit(lockObj);
            }
            return rm;
        }

        /// <summary>
        /// 获取仓库列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetBranchListResp>> GetBranchList(MaPrGetBranchListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetBranchListResp>>();
            try
            {
                // The branch list for req.RowVersion becomes the response data unchanged. Any
                // exception from the query is logged and returned as -9.
                return CommonDealReturnModel.Success(rm, this._basisDI.GetBranchList(req.RowVersion));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetBranchListResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetCustomerList(MaPrGetCustomerListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // GetCustomerList returns a DataSet, and only its first table is returned. A null
                // DataSet gives null data. A DataSet with no tables makes Tables[0] throw, and the
                // catch reports that as -9.
                var ds = this._personDI.GetCustomerList(req.RowVersion);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取商品特价信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetCustpriceListResp>> GetCustpriceList(MaPrGetCustpriceListReq req, bool isWcfDuplex = false)
        {
            // QueryCount comes from the customer configuration and overwrites whatever the caller
            // sent. CloudApiQueryCount is used when isWcfDuplex is true, MiddlewareApiQueryCount
            // otherwise. The configuration is read outside the try, so an exception there reaches
            // the caller instead of becoming a -9 result.
            if (isWcfDuplex)
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            else
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            var rm = new ReturnModel<List<MaPrGetCustpriceListResp>>();
            try
            {
                // The configured QueryCount is forwarded together with the item, unit, customer
                // and branch filters taken from the request.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetCustpriceList(req.RowVersion, req.ItemId, req.UnitNo, req.QueryCount, req.CustomerId, req.BranchNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetCustpriceListResp>>(rm, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品扩展
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetItemInfoExtResp>> GetItemInfoExt(MaPrGetItemInfoExtReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetItemInfoExtResp>>();
            try
            {
                // Looked up by ItemNo alone. Unlike the list lookups, no RowVersion is passed.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetItemInfoExt(req.ItemNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetItemInfoExtResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取供应商列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetSupplierListResp>> GetSupplierList(MaPrGetSupplierListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetSupplierListResp>>();
            try
            {
                // Suppliers are read through _personDI by RowVersion, in the same pattern as the
                // branch lookup.
                return CommonDealReturnModel.Success(rm, this._personDI.GetSupplierList(req.RowVersion));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSupplierListResp>>(rm, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertTicketReturnResp> InsertTicketReturn(MaPrInsertTicketReturnReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<MaPrInsertTicketReturnResp>();
            // Same lock handling as InsertWorkOrder. The lock is keyed by SheetNo, and ExpireDate
            // is set to three seconds ahead before the try, then cleared and released in the
            // finally.
            var lockObj = LockHelper.GetLock(req.Master.SheetNo);
            Monitor.Enter(lockObj);
            if (lockObj.ExpireDate != null && lockObj.ExpireDate >= DateTime.Now)
            {
                return CommonDealReturnModel.Fail<MaPrInsertTicketReturnResp>(rm, "-9", "3s内不能重复保存", null);
            }
            lockObj.ExpireDate = DateTime.Now.AddSeconds(3);//锁定3s
            try
            {
                // The already-generated check runs against the sales-return master table. A hit
                // returns -31 with the existing sheet number from Memo, both in the message and as
                // the response SheetNo.
                var upFlag = this._cyravanDI.CheckReCall(req.Master.SheetNo, "ma_t_sales_return_master");
                if (upFlag != null)
                {
                    return CommonDealReturnModel.Fail<MaPrInsertTicketReturnResp>(rm, "-31", "单据已生成，单号" + upFlag.Memo + "，请确认", new MaPrInsertTicketReturnResp() { SheetNo = upFlag.Memo });
                }
                // The master row is always replaced. Detail rows are deleted and reinserted only
                // when Detail is non-empty, so a null or empty list keeps the stored details.
                this._cyravanDI.DeleteRowByColumn("ma_t_sales_return_master", "SheetNo", req.Master.SheetNo);
                this._salesDI.InsertSalesReturnMaster(req.Master);
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    this._cyravanDI.DeleteRowByColumn("ma_t_sales_return_detail", "SheetNo", req.Master.SheetNo);
                    foreach (var item in req.Detail)
                    {
                        this._salesDI.InsertSalesReturnDetail(item);
                    }
                }
                // InsertTicketReturn runs last, once the master and detail rows exist for this
                // SheetNo. The first element of its result becomes the response data, or null if
                // there is none.
                CommonDealReturnModel.Success(rm, this._salesDI.InsertTicketReturn(req.Master.SheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertTicketReturnResp>(rm, "-9", ex.Message, null);
            }
            finally
            {
                lockObj.ExpireDate = null;
                Monitor.Exit(lockObj);
            }
            return rm;
        }

        /// <summary>
        /// 获取下行时间戳
        /// </summary>
        /// <returns></returns>
        public ReturnModel<string> GetDownStamp(MaPrGetDownStampReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<string>();
            try
            {
                // Returns the stamp string that the data layer gives for req.TableName.
                return CommonDealReturnModel.Success(rm, this._basisDI.GetDownStamp(req.TableName));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                // The typed null gives Fail a string data argument, matching ReturnModel<string>.
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message, null as string);
            }
        }
        /// <summary>
        /// 获取销售信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetSalesInfo(MaPrGetSalesInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // SheetNo and SheetType together select the sheet. Only the first table of the
                // returned DataSet is used, and a null DataSet gives null data.
                var ds = this._salesDI.GetSalesInfo(req.SheetNo, req.SheetType);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取销售订单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetSalesOrderList(MaPrGetSalesOrderListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // Filters by date range, operator, customer and item. As with the other DataTable
                // lookups, only Tables[0] is returned.
                var ds = this._salesDI.GetSalesOrderList(req.BeginDate, req.EndDate, req.OperId, req.CustNo, req.ItemId);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取销售订单详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetSalesOrderInfo(MaPrGetSalesOrderInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // The whole request object goes to the data layer, whereas the neighbouring
                // lookups unpack single fields.
                var ds = this._salesDI.GetSalesOrderInfo(req);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取销售退货列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetSalesReturnListResp>> GetSalesReturnList(MaPrGetSalesReturnListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetSalesReturnListResp>>();
            try
            {
                // Uses the same five filters as GetSalesOrderList, but the result comes back as a
                // typed list instead of a DataTable.
                return CommonDealReturnModel.Success(rm, this._salesDI.GetSalesReturnList(req.BeginDate, req.EndDate, req.OperId, req.CustNo, req.ItemId));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSalesReturnListResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取销售退货详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetSalesReturnInfoResp>> GetSalesReturnInfo(MaPrGetSalesReturnInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetSalesReturnInfoResp>>();
            try
            {
                // Return lines are fetched by SheetNo alone.
                return CommonDealReturnModel.Success(rm, this._salesDI.GetSalesReturnInfo(req.SheetNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSalesReturnInfoResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 更新客户档案
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> UpdateCustomerInfo(MaPrUpdateCustomerInfoReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<string>();
            try
            {
                // The whole request goes to UpdateCustomerInfo, and the string it returns becomes
                // the response data.
                return CommonDealReturnModel.Success(rm, _personDI.UpdateCustomerInfo(req));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message, null as string);
            }
        }

        /// <summary>
        /// 获取商品条码列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetItemBarcodeListResp>> GetItemBarcodeList(MaPrGetItemBarcodeListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetItemBarcodeListResp>>();
            try
            {
                // Barcodes are fetched by RowVersion only, with no branch or count filter.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetItemBarcodeList(req.RowVersion));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetItemBarcodeListResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取商品特价列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetItemSmPriceListResp>> GetItemSmPriceList(MaPrGetItemSmPriceListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetItemSmPriceListResp>>();
            try
            {
                // The branch comes first and RowVersion second in this call.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetItemSMPriceList(req.BranchNo, req.RowVersion));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetItemSmPriceListResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetItemSupListResp>> GetItemSupList(MaPrGetItemSupListReq req, bool isWcfDuplex = false)
        {
            // QueryCount is taken from the configuration as in GetCustpriceList, again outside the
            // try.
            if (isWcfDuplex)
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            else
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            var rm = new ReturnModel<List<MaPrGetItemSupListResp>>();
            try
            {
                // The first attempt uses the configured QueryCount.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetItemSupList(req));
            }
            catch (Exception)
            {
                // If the first attempt throws, that exception is dropped without logging and the
                // query runs once more with QueryCount forced to 100. Only an exception from this
                // second attempt is logged and reported as -9. For example, with a configured
                // count of 5000 and a first call that throws, the retry goes out with QueryCount
                // 100, and its result is returned as a success.
                try
                {
                    req.QueryCount = 100;
                    return CommonDealReturnModel.Success(rm, this._itemDI.GetItemSupList(req));
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(this._sysLogChannel, ex);
                    return CommonDealReturnModel.Fail<List<MaPrGetItemSupListResp>>(rm, "-9", ex.Message, null);
                }
            }
        }

        /// <summary>
        /// 获取销售单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetSalesDetailResp>> GetSalesDetail(MaPrGetSalesDetailReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<List<MaPrGetSalesDetailResp>>();
            try
            {
                // Detail lines are fetched by SheetNo and returned as a typed list.
                return CommonDealReturnModel.Success(rm, _salesDI.GetSalesDetail(req.SheetNo));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetSalesDetailResp>>(rm, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 获取批次特价信息列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<List<MaPrGetWarehouseItemPriceListResp>> GetWarehouseItemPriceList(MaPrGetWarehouseItemPriceListReq req, bool isWcfDuplex = false)
        {
            // QueryCount is chosen from the configuration by isWcfDuplex, as in the other two
            // price lookups.
            if (isWcfDuplex)
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.CloudApiQueryCount;
            else
                req.QueryCount = CustConfigHelper.GetCustConfig(this._sysLogChannel).Item2.CustSys.MiddlewareApiQueryCount;
            var rm = new ReturnModel<List<MaPrGetWarehouseItemPriceListResp>>();
            try
            {
                // Besides the row version and the configured count, both BranchNo and BranchNod,
                // the item number and sub-number, and the IsNewApp flag are passed through
                // unchanged.
                return CommonDealReturnModel.Success(rm, this._itemDI.GetWarehouseItemPriceList(req.RowVersion, req.BranchNo, req.QueryCount, req.ItemNo, req.ItemSubno, req.BranchNod, req.IsNewApp));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<List<MaPrGetWarehouseItemPriceListResp>>(rm, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品多单位列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetItemUnitList(MaPrGetItemUnitListReq req, bool isWcfDuplex = false)
        {
            var rm = new ReturnModel<DataTable>();
            try
            {
                // Units are fetched by RowVersion and branch. Only the first table is returned,
                // and it is null when the DataSet is null.
                var ds = this._itemDI.GetItemUnitList(req.RowVersion, req.BranchNo);
                return CommonDealReturnModel.Success(rm, ds?.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(rm, "-9", ex.Message, null);
            }
        }
    }
}
