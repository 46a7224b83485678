/*
 * Helpers on SalesDI that write WPT order changes to the database through stored procedures, each
 * run by _dbDataSourceHelper.ExecuteNonQuery inside a transaction the caller supplies. Each method
 * builds a list or array of DbPars, all typed VarChar whatever the source property's type, and
 * makes one or more procedure calls whose output values are never read.
 * UpdateWPTOrderStatusByProcedure and UpdateWPTOrderPartRefund use mainConStr when it is non-null
 * and otherwise fall back to _currCustConStr.Value. FinishWPTOrderTrans and
 * InsertBranchMasterTrans always use _currCustConStr.Value. Because every call shares tran, the
 * caller decides whether the whole sequence commits or rolls back.
 */
using System.Collections.Generic;
using System.Linq;
using Selrolio.Lib;
using Selrolio.Model.Sys;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp;
using Selrolio.Model.Sys.DBHelp;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        /// <summary>
        /// Sets the status of one order through ma_kmmicro_Pr_set_orderstatus. The caller's
        /// transaction is passed on, so the change only becomes permanent when the caller commits
        /// it.
        /// </summary>
        private void UpdateWPTOrderStatusByProcedure(UpdateWPTOrderStatusReq req, IDbTransaction tran, string mainConStr)
        {
            // @SheetNo and @Status are always sent. The list stays mutable because two more
            // parameters may be appended below.
            var parms = new List<DbPars>() {
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@SheetNo", Value = req.SheetNo },
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@Status", Value = req.Status }
            };

            // @OperId and @BranchNo are added only when IsWXAllSerie accepts the product code of
            // _sysLogChannel. For other product codes the procedure receives just the two base
            // parameters.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@OperId", Value = req.OperId });
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@BranchNo", Value = req.BranchNo });
            }

            // The helper's out argument needs a variable, but the output values are discarded here
            // and in every method below.
            object[] outPutValue = null;
            // A null mainConStr selects the current customer connection string. Any non-null
            // value, including an empty string, is used as given.
            _dbDataSourceHelper.ExecuteNonQuery((mainConStr != null ? mainConStr : _currCustConStr.Value), "ma_kmmicro_Pr_set_orderstatus", out outPutValue, parms.ToArray(), CommandType.StoredProcedure, tran);
        }

        /// <summary>
        /// Rewrites an order after a partial refund with four groups of procedure calls in a fixed
        /// order. First one call per refund detail row, then a single master call, then one call
        /// per remaining detail row, and last one call per pay record. An empty list skips its
        /// loop, but the master call still runs. A null list throws when its foreach starts, and
        /// procedures already run stay pending in tran.
        /// </summary>
        private void UpdateWPTOrderPartRefund(WPTPartRefundOrderResp order, IDbTransaction tran, string mainConStr)
        {
            // One variable is shared by all calls in this method, and each call overwrites it.
            object[] outPutValue = null;
            // Each refunded line gets its own call to kmmicro_Pr_set_orderdetail_part_del. It
            // carries the line's fields plus @RetSheetNo from refundSheetNo, which the later
            // detail loop does not send.
            foreach (var item in order.RefundDetailList)
            {
                var detailPars = new List<DbPars>();
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemNo", Value = item.ItemNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = item.Memo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SaleAmt", Value = item.SaleAmt });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SalePrice", Value = item.SalePrice });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SaleQty", Value = item.SaleQty });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Sequence", Value = item.Sequence });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = item.SheetNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@RetSheetNo", Value = item.refundSheetNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OfflineItemNo", Value = item.OfflineItemNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SkuCode", Value = item.SkuCode });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SkuName", Value = item.SkuName });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@RealPrice", Value = item.RealPrice });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@RealAmt", Value = item.RealAmt });
                // @count here is the size of order.DetailList, not of RefundDetailList. It is the
                // same value the later detail loop sends with each row.
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@count", Value = order.DetailList.Count });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemSubNo", Value = item.ItemSubNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@stockfactor", Value = item.StockFactor });
                _dbDataSourceHelper.ExecuteNonQuery((mainConStr != null ? mainConStr : _currCustConStr.Value), "kmmicro_Pr_set_orderdetail_part_del", out outPutValue, detailPars.ToArray(), CommandType.StoredProcedure, tran);
            }


            // The master parameters are built once, after all refund rows have been sent. They are
            // then passed to kmmicro_Pr_set_ordermaster_part.
            var masterPars = new List<DbPars>();

            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Address", Value = order.Address });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = order.BranchNo });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CardId", Value = order.CardId });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ContactTel", Value = order.ContactTel });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CreateDate", Value = order.CreateDate });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CustId", Value = order.CustId });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryDate", Value = order.DeliveryDate });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryMode", Value = order.DeliveryMode });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Linkman", Value = order.Linkman });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = order.Memo });
            // UnionId is sent when it is non-null and OpenId otherwise. An empty UnionId is still
            // non-null, so it wins over OpenId.
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OpenId", Value = order.UnionId ?? order.OpenId });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayFlag", Value = order.PayFlag });
            // The master row's @PayWay is fixed to a single space. Each actual payment way is sent
            // per pay record in the loop at the end of this method.
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayWay", Value = " " });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = order.SheetNo });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Status", Value = order.Status });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayMent", Value = order.PayMent });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryFee", Value = order.DeliveryFee });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayAmount", Value = order.PayAmount });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@TicketNo", Value = order.TicketNo });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OldSheetNo", Value = order.OldSheetNo });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OrderType", Value = order.OrderType });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Reason", Value = order.Reason });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Describe", Value = order.Describe });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Discount", Value = order.Discount });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Amount", Value = order.Amount });
            masterPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Itemsprice", Value = order.Itemsprice });
            _dbDataSourceHelper.ExecuteNonQuery((mainConStr != null ? mainConStr : _currCustConStr.Value), "kmmicro_Pr_set_ordermaster_part", out outPutValue, masterPars.ToArray(), CommandType.StoredProcedure, tran);



            // Every detail line still on the order is written through
            // kmmicro_Pr_set_orderdetail_part. It carries the same line fields as the refund loop
            // except @RetSheetNo, plus @SpecialsDiscount and @DiscountAndReductionAmount.
            foreach (var item in order.DetailList)
            {
                var detailPars = new List<DbPars>();
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemNo", Value = item.ItemNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = item.Memo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SaleAmt", Value = item.SaleAmt });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SalePrice", Value = item.SalePrice });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SaleQty", Value = item.SaleQty });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Sequence", Value = item.Sequence });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = item.SheetNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OfflineItemNo", Value = item.OfflineItemNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SkuCode", Value = item.SkuCode });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SkuName", Value = item.SkuName });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@RealPrice", Value = item.RealPrice });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@RealAmt", Value = item.RealAmt });
                // Each row carries the total number of detail lines. For example, an order with
                // three lines sends @count = 3 on all three calls.
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@count", Value = order.DetailList.Count });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemSubNo", Value = item.ItemSubNo });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@stockfactor", Value = item.StockFactor });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SpecialsDiscount", Value = item.SpecialsDiscount });
                detailPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DiscountAndReductionAmount", Value = item.DiscountAndReductionAmount });
                _dbDataSourceHelper.ExecuteNonQuery((mainConStr != null ? mainConStr : _currCustConStr.Value), "kmmicro_Pr_set_orderdetail_part", out outPutValue, detailPars.ToArray(), CommandType.StoredProcedure, tran);
            }

            // One kmmicro_Pr_set_payflow_pre_part call per pay record follows the detail rows.
            foreach (var item in order.PayList)
            {
                var flowPars = new List<DbPars>();
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = item.SheetNo });
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Flowid", Value = item.FlowId });
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@payamount", Value = item.Amount });
                // A PayWay of "5" is sent as "2", and every other value, including null, is passed
                // through unchanged. For example, records with PayWay "5" and "1" are sent as "2"
                // and "1".
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayWay", Value = item.PayWay == "5" ? "2" : item.PayWay });
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@coinno", Value = item.CoinNo });
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@cardno", Value = item.CardNo });
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sellway", Value = item.SellWay });
                // Like the detail loop, every pay row carries the total record count. Two payments
                // each send @count = 2.
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@count", Value = order.PayList.Count });
                // @bill_no is filled from the record's XddTradeNo property.
                flowPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@bill_no", Value = item.XddTradeNo });
                _dbDataSourceHelper.ExecuteNonQuery((mainConStr != null ? mainConStr : _currCustConStr.Value), "kmmicro_Pr_set_payflow_pre_part", out outPutValue, flowPars.ToArray(), CommandType.StoredProcedure, tran);
            }

        }

        /// <summary>
        /// Runs ma_kmmicro_wssale_input for one sheet inside the caller's transaction. Unlike the
        /// two methods above, it has no connection-string parameter and always uses
        /// _currCustConStr.Value.
        /// </summary>
        private void FinishWPTOrderTrans(UpdateWPTOrderStatusReq req, IDbTransaction tran)
        {
            // The procedure's parameter names differ from the request's property names. @sheet_no
            // takes SheetNo, @flag takes Flag, @cash_no takes CashNo, and @open_id takes OperId.
            var parms = new[] {
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@sheet_no", Value = req.SheetNo },
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@flag", Value = req.Flag },
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@cash_no", Value = req.CashNo },
                new DbPars { SqlDbType  = SqlDbType.VarChar, Size =8000, ParameterName = "@open_id", Value = req.OperId },
            };

            object[] outPutValue = null;
            // parms is already an array, and ToArray passes the helper a copy of it.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_kmmicro_wssale_input", out outPutValue, parms.ToArray(), CommandType.StoredProcedure, tran);
        }

        /// <summary>
        /// Writes a full order master row from a GetMainOrderMasterResp through
        /// ma_kmmicro_Pr_set_ordermaster, always on _currCustConStr.Value and inside the caller's
        /// transaction. It sends more master fields than the partial-refund master call, among them
        /// FlowNo, SendMan, UpdateDate, PrintFlag and SendDate.
        /// </summary>
        private void InsertBranchMasterTrans(GetMainOrderMasterResp req, IDbTransaction tran)
        {
            // Most parameters are declared with size 500. Address, Memo, Reason, Describe and
            // MemoOffLine are declared with 8000, the largest fixed VarChar length SQL Server
            // accepts.
            var parms = new[] {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = req.BranchNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Amount", Value = req.Amount },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OpenId", Value = req.OpenId },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayFlag", Value = req.PayFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayWay", Value = req.PayWay },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryMode", Value = req.DeliveryMode },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Linkman", Value = req.Linkman },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ContactTel", Value = req.ContactTel },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@address", Value = req.Address },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CreateDate", Value = req.CreateDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Status", Value = req.Status },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@Memo", Value = req.Memo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryDate", Value = req.DeliveryDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CardId", Value = req.CardId },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@FlowNo", Value = req.FlowNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SendMan", Value = req.SendMan },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayMent", Value = req.PayMent },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@DeliveryFee", Value = req.DeliveryFee },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayAmount", Value = req.PayAmount },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@UpdateDate", Value = req.UpdateDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@TicketNo", Value = req.TicketNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OldSheetNo", Value = req.OldSheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OrderType", Value = req.OrderType },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@Reason", Value = req.Reason },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@Describe", Value = req.Describe },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Discount", Value = req.Discount },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@MemoOffLine", Value = req.MemoOfline },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PrintFlag", Value = req.PrintFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SendDate", Value = req.SendDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Itemsprice", Value = req.Itemsprice }};

            // The output values are discarded, so nothing from the procedure reaches the caller
            // except an exception if the call fails.
            object[] outPutValue = null;
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_kmmicro_Pr_set_ordermaster", out outPutValue, parms.ToArray(), CommandType.StoredProcedure, tran);
        }

    }
}
