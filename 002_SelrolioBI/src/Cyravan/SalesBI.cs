/*
 * Writes one sales order into the sales tables and runs the insert procedure, serialized per sheet
 * number by a lock object and guarded by the order-result table so that a sheet with a stored
 * result is not written again. The constructor obtains both DI objects from ObjectFactoryHelper
 * for the channel. ExecuteOrder is the shared final step of the SalesBI repair methods and reports
 * its outcome through ReturnModel codes: "-16" when the procedure returns Ret "0", and "-9" on an
 * exception.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Linq;

namespace Selrolio.BI.Cyravan
{
    public partial class SalesBI : BaseBI
    {

        /// <summary>
        /// Used here for the generic per-table row deletes by column value.
        /// </summary>
        protected CyravanDI _cyravanDI;
        protected SalesDI _salesDI;


        public SalesBI(SysLogChannel sysLogChannel):base(sysLogChannel)
        {
            this._cyravanDI = ObjectFactoryHelper<CyravanDI>.GetInstrance(sysLogChannel);
            _salesDI = ObjectFactoryHelper<SalesDI>.GetInstrance(_sysLogChannel);
        }

        /// <summary>
        /// Result codes: Fail "-16" when the procedure's Ret is "0", Success otherwise, and Fail
        /// "-9" with the exception message if any step throws.
        /// </summary>
        private ReturnModel<MaPrInsertPosSaleReResp> ExecuteOrder(MaPrInsertPosSaleReReq req)
        {

            var rm = new ReturnModel<MaPrInsertPosSaleReResp>();
            rm.Data = new MaPrInsertPosSaleReResp();

            // The lock object is keyed by sheet number. Concurrent calls for the same sheet are
            // serialized, so the result check and all the writes below act as one unit.
            var o = LockHelper.GetLock(req.SalesMaster.SheetNo);
            System.Threading.Monitor.Enter(o);
            try
            {
                // An existing result row short-circuits the call. Ret "0" returns the stored
                // failure again, and any other Ret returns success with a message that the call
                // was already made. In both cases nothing is rewritten.
                var oldOrder = _salesDI.GetOrderResult(req?.SalesMaster?.SheetNo)?.FirstOrDefault();
                if (oldOrder != null)
                {
                    var obj = new MaPrInsertPosSaleReResp
                    {
                        FlowNo = oldOrder.FlowNo,
                        Ret = oldOrder.Ret,
                        Msg = oldOrder.Msg,
                        NewJf = oldOrder.NewJf,
                        TotalJf = oldOrder.TotalJf,
                        VipNo = oldOrder.VipNo
                    };
                    if (oldOrder.Ret == "0")
                    {
                        return CommonDealReturnModel.Fail(rm, "-16", oldOrder.Msg, obj);
                    }
                    else
                    {
                        return CommonDealReturnModel.Success(rm, obj, 1, msg: "接口已经调用成功，不能再次调用");
                    }
                }

                // Existing rows for the sheet in the master, detail and pay tables are removed
                // first, so rows left by a partial earlier attempt are not duplicated by the
                // inserts below.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", req.SalesMaster.SheetNo);


                _salesDI.InsertSalessMaster(req.SalesMaster);
                if (req.SalesDetail != null && req.SalesDetail.Count > 0)
                {
                    foreach (var item in req.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(item);
                    }
                }
                if (req.SalesPayDetail != null && req.SalesPayDetail.Count > 0)
                {
                    foreach (var item in req.SalesPayDetail)
                    {
                        // For pay rows with this exact PayName, the request item itself is changed
                        // before insertion: DeductJf comes from the master and TradeNo is set to
                        // the VipNo.
                        if (!string.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                        {
                            item.DeductJf = req.SalesMaster.DeductJf.ToString();
                            item.TradeNo = req.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(item);
                    }
                }

                
                //存储过程调用这里
                object[] arr = new object[] { null, null, null, null, null, null };
                // The procedure fills the six slots through ref in this order: FlowNo, VipNo,
                // NewJf, TotalJf, Ret, Msg.
                _salesDI.InsertSaleRe(req.SalesMaster.SheetNo,ref arr);

                // Delete-then-insert keeps one result row per sheet, and that row is what the
                // check at the top reads on the next call.
                _salesDI.DeleteOrderResult(req.SalesMaster.SheetNo);
                _salesDI.InsertOrderResult(
                                            new PosTOrderResultResp
                                            {
                                                SheetNo = req.SalesMaster.SheetNo,
                                                FlowNo = arr[0]?.ToString(),
                                                VipNo = arr[1]?.ToString(),
                                                NewJf = arr[2]?.ToString(),
                                                TotalJf = arr[3]?.ToString(),
                                                Ret = arr[4]?.ToString(),
                                                Msg = arr[5]?.ToString(),
                                            }
                                            );

                var responseData = new MaPrInsertPosSaleReResp();
                responseData.FlowNo = arr[0]?.ToString();
                responseData.VipNo = arr[1]?.ToString();
                responseData.NewJf = arr[2]?.ToString();
                responseData.TotalJf = arr[3]?.ToString();
                responseData.Ret = arr[4]?.ToString();
                responseData.Msg = arr[5]?.ToString();
                // Ret "0" counts as failure. For example, Ret "0" with Msg "x" returns Fail(rm,
                // "-16", "x", responseData), and any other Ret, including null, returns Success.
                if (responseData.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(rm, "-16", responseData.Msg, responseData);
                }
                else
                {
                    return CommonDealReturnModel.Success(rm, responseData, 1, msg: "成功");
                }

            }
            catch (Exception ex)
            {
                // If a throw happens before the result row is inserted, the sheet has no result
                // row, so a later call processes it again.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(rm, "-9", ex.Message);
            }
            finally
            {
                // The finally block releases the lock on every path, including both early returns
                // and the exception path.
                System.Threading.Monitor.Exit(LockHelper.GetLock(req.SalesMaster.SheetNo));
            }

           

        }
    }
}
