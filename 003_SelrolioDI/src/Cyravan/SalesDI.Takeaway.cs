/*
 * Writes and reads takeaway-order, reconciliation and purchase-statement rows for SalesDI, either
 * through inline parameterized SQL or through named stored procedures on the current customer
 * connection. Most write paths have a private variant that accepts an IDbTransaction and a public
 * wrapper that passes null, so the same statement can run standalone or inside a larger unit. The
 * two refund-transaction methods rely on this: each opens one transaction, chains several of these
 * writes, then commits, or rolls back, logs and rethrows on any failure. Query methods map result
 * rows into typed lists through the base QueryData helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System.Data;


namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        #region 对账-本店-Bill_Account_Order
        private void InsertBranchDetailTrans(GetMainOrderDetailResp req, string count, IDbTransaction tran)
        {
            var dbpars = new DbPars[] {
                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@ItemNo",Value=req.ItemNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@Memo",Value=req.Memo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SaleAmt",Value=req.SaleAmt}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SalePrice",Value=req.SalePrice}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SaleQty",Value=req.SaleQty}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@sequence",Value=req.Sequence}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SheetNo",Value=req.SheetNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@OfflineItemNo",Value=req.OfflineItemNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SkuCode",Value=req.SkuCode}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SkuName",Value=req.SkuName}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@RealPrice",Value=req.RealPrice}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@RealAmt",Value=req.RealAmt}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@count",Value=count}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@ItemSubNo",Value=req.ItemSubNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@StockFactor",Value=req.StockFactor}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SpecialsDiscount",Value=req.SpecialsDiscount}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@DisRedAmount",Value=req.DisRedAmount}
            };
            // Output parameters are required by the helper's signature but are not read here.
            object[] paramsOut=null;
            // ToArray on an array builds a new array, so the helper receives a separate array
            // holding the same DbPars objects.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_kmmicro_Pr_set_orderdetail", out paramsOut, dbpars.ToArray(), CommandType.StoredProcedure, tran);
        }
        private void InsertMainPayInfoToBranchTrans(GetPayflowPreResp req, string count, IDbTransaction tran)
        {
            var dbpars = new DbPars[] {
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@SheetNo",Value=req.SheetNo}
                 ,new DbPars(){SqlDbType=SqlDbType.Int,ParameterName="@Flowid",Value=req.FlowId}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@payamount",Value=req.PayAmount}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@payway",Value=req.PayWay}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@coinno",Value=req.CoinNo}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@cardno",Value=req.CardNo}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@sellway",Value=req.SellWay}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@count",Value=count}
                 , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@bill_no",Value=req.BillNo}
            };
            object[] paramsOut = null;
            // Like the detail insert, this does not commit, so a failure here leaves the decision
            // to roll back with the caller.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_kmmicro_Pr_set_payflow_pre", out paramsOut, dbpars.ToArray(), CommandType.StoredProcedure, tran);
        }
        #endregion

        #region 外卖订单-小钱外卖

        /// <summary>
        /// Returns every ma_t_orderstate_result row whose SheetNo equals the request's sheet
        /// number, with its SheetNo and Msg columns. If no row matches, the result is whatever
        /// QueryData returns for an empty result set.
        /// </summary>
        public List<OrderStatesResult> GetOrderStateResult(OrderStateReq req)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select SheetNo,Msg from ma_t_orderstate_result where SheetNo=@SheetNo;");
            var pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=req.SheetNo}
            };
            // The four flags are forwarded to the base QueryData unchanged, the same pattern the
            // other methods use with their own combinations.
            return QueryData<OrderStatesResult>(sql.ToString(), pars, true, true, false, false);
        }

        /// <summary>
        /// Inserts one order header into wm_t_temp_master from the request object and returns the
        /// value produced by base.ExecuteNonQuery. The column list, the VALUES placeholders and the
        /// pars list must stay in the same 29-name set; adding a column means changing all three,
        /// and also the product-code branch below.
        /// </summary>
        public int InsertGARNOREXOrderMaster(wm_t_temp_master req)
        {
            string sql = "insert into wm_t_temp_master(actPlatformFee,actShopFee,caution,createDate,distance,id,isThirdShipping,originalPrice,packingFee,packingNum,payType,platformServiceFee,recipientAddress,recipientName,recipientPhone,serialNumber,shippingFee,shopReceiptAmount,specifiedDeliveryTime,status,thirdDaySeq,thirdOrderId,Total,wmCode,Sheet_status,hasInvoiced,taxerId,invoiceTitle,item_sprice)values(@actPlatformFee,@actShopFee,@caution,@createDate,@distance,@id,@isThirdShipping,@originalPrice,@packingFee,@packingNum,@payType,@platformServiceFee,@recipientAddress,@recipientName,@recipientPhone,@serialNumber,@shippingFee,@shopReceiptAmount,@specifiedDeliveryTime,@status,@thirdDaySeq,@thirdOrderId,@Total,@wmCode,@Sheet_status,@hasInvoiced,@taxerId,@invoiceTitle,@item_sprice)";
            // Every field, fees and totals included, is sent as VarChar; the wider 8000 size is
            // used only for packingNum, recipientAddress, Sheet_status, hasInvoiced, invoiceTitle
            // and item_sprice.
            List<DbPars> pars = new List<DbPars>(){
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@actPlatformFee",Value=req.actPlatformFee}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@actShopFee",Value=req.actShopFee}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@caution",Value=req.caution}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@createDate",Value=req.createDate}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@distance",Value=req.distance}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@id",Value=req.id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@isThirdShipping",Value=req.isThirdShipping}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@originalPrice",Value=req.originalPrice}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@packingFee",Value=req.packingFee}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@packingNum",Value=req.packingNum}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@payType",Value=req.payType}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@platformServiceFee",Value=req.platformServiceFee}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@recipientAddress",Value=req.recipientAddress}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@recipientName",Value=req.recipientName}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@recipientPhone",Value=req.recipientPhone}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@serialNumber",Value=req.serialNumber}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@shippingFee",Value=req.shippingFee}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@shopReceiptAmount",Value=req.shopReceiptAmount}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@specifiedDeliveryTime",Value=req.specifiedDeliveryTime}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@status",Value=req.status}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@thirdDaySeq",Value=req.thirdDaySeq}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@thirdOrderId",Value=req.thirdOrderId}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Total",Value=req.Total}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@wmCode",Value=req.wmCode}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@Sheet_status",Value=req.Sheet_status}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@hasInvoiced",Value=req.hasInvoiced}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@taxerId",Value=req.taxerId}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@invoiceTitle",Value=req.invoiceTitle}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@item_sprice",Value=req.item_sprice}
                };
            // When the channel's productCode is the string "4", the statement is swapped for one
            // that also writes wmName, and a matching @wmName parameter is appended. Any other
            // code, or a null code, keeps the 29-column insert and never reads req.wmName.
            if (_sysLogChannel.productCode == "4")
            {
                sql = "insert into wm_t_temp_master(actPlatformFee,actShopFee,caution,createDate,distance,id,isThirdShipping,originalPrice,packingFee,packingNum,payType,platformServiceFee,recipientAddress,recipientName,recipientPhone,serialNumber,shippingFee,shopReceiptAmount,specifiedDeliveryTime,status,thirdDaySeq,thirdOrderId,Total,wmCode,Sheet_status,hasInvoiced,taxerId,invoiceTitle,item_sprice,wmName)values(@actPlatformFee,@actShopFee,@caution,@createDate,@distance,@id,@isThirdShipping,@originalPrice,@packingFee,@packingNum,@payType,@platformServiceFee,@recipientAddress,@recipientName,@recipientPhone,@serialNumber,@shippingFee,@shopReceiptAmount,@specifiedDeliveryTime,@status,@thirdDaySeq,@thirdOrderId,@Total,@wmCode,@Sheet_status,@hasInvoiced,@taxerId,@invoiceTitle,@item_sprice,@wmName)";
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@wmName", Value = req.wmName });
            }
            // The parameter list is converted to an array only after the optional @wmName has been
            // added, so the executed SQL and its parameters always match.
            return base.ExecuteNonQuery(sql, pars.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// Public entry for adding one detail line outside any transaction. It always returns 1
        /// when the insert does not throw; a database error is not turned into a return value and
        /// propagates to the caller.
        /// </summary>
        public int InsertGARNOREXOrderDetail(wm_t_temp_detail req)
        {
            InsertGARNOREXOrderDetailTran(req, null);
            return 1;
        }
        /// <summary>
        /// Inserts one row into wm_t_temp_detail with 11 VarChar parameters.
        /// RefundPartGARNOREXOrderTrans passes its open transaction here so the detail rows succeed
        /// or fail together with the master update; the public wrapper passes null.
        /// </summary>
        private void InsertGARNOREXOrderDetailTran(wm_t_temp_detail req, IDbTransaction tran)
        {
            string sql = "insert into wm_t_temp_detail(Id,appFoodCode,boxNum,boxPrice,cartId,foodName,foodProperty,price,Quantity,Spec,unit)values(@Id,@appFoodCode,@boxNum,@boxPrice,@cartId,@foodName,@foodProperty,@price,@Quantity,@Spec,@unit)";
            var pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Id",Value=req.Id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@appFoodCode",Value=req.appFoodCode}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@boxNum",Value=req.boxNum}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@boxPrice",Value=req.boxPrice}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@cartId",Value=req.cartId}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@foodName",Value=req.foodName}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@foodProperty",Value=req.foodProperty}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@price",Value=req.price}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Quantity",Value=req.Quantity}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@Spec",Value=req.Spec}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@unit",Value=req.unit}
            };
            object[] paramsOut = null;
            // CommandType.Text is required because sql holds a literal INSERT statement rather
            // than a procedure name.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sql, out paramsOut, pars, CommandType.Text,tran);
        }

        /// <summary>
        /// Public, non-transactional wrapper for PushGARNOREXOrderTran; all seven arguments are
        /// passed through unchanged with a null transaction.
        /// </summary>
        public void PushGARNOREXOrder(string Oper_id, string Batch_no, string cash_no, string Pay_way, string Branch_no
            , string Id, string Type)
        {
            PushGARNOREXOrderTran(Oper_id,Batch_no,cash_no,Pay_way,Branch_no,Id,Type,null);
        }
        /// <summary>
        /// Calls stored procedure ma_wm_pr_insert_flow with operator, batch, cash register, pay
        /// way, branch, order Id and Type, all as VarChar(500). RefundAllGARNOREXOrderTrans calls
        /// it with its transaction after setting the order status, so the status change and this
        /// call commit or roll back together.
        /// </summary>
        private void PushGARNOREXOrderTran(string Oper_id, string Batch_no, string cash_no, string Pay_way, string Branch_no
            , string Id,string Type,IDbTransaction tran)
        {
            DbPars[] pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Oper_id",Value=Oper_id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Batch_no",Value=Batch_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@cash_no",Value=cash_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Pay_way",Value=Pay_way}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Branch_no",Value=Branch_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Id",Value=Id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Type",Value=Type}
            };
            object[] paramsOut = null;
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_wm_pr_insert_flow", out paramsOut, pars, CommandType.StoredProcedure, tran);
            
        }

        /// <summary>
        /// Sets the order's status to "11" through ma_wm_Pr_set_orderstatuss without a transaction
        /// and reports the outcome as a two-element array instead of throwing. Success yields ["1",
        /// ""]; any exception yields ["0", message], for example ["0", "Timeout expired..."] when
        /// the call times out. Callers must check element 0 rather than wrap the call in try/catch.
        /// </summary>
        public object[] RefundGARNOREXOrder(string SheetNo)
        {
            var pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=SheetNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Status",Value="11"}
            };
            object[] p = new object[2];
            try
            {
                base.ExecuteNonQuery("ma_wm_Pr_set_orderstatuss", pars, false, false, true, false);
                p[0] = "1";
                p[1] = "";
            }
            catch(Exception ex)
            {
                p[0] = "0";
                p[1] = ex.Message;
            }
            return p;
        }
        /// <summary>
        /// Partial refund as one transaction: it rewrites the header's total and shopReceiptAmount,
        /// inserts each detail line in req.Detail, sets the status to "11", and finally calls
        /// ma_wm_pr_insert_flow_part. All four steps use the same tran, so if any step throws, none
        /// of them is kept. With two detail lines, for example, the transaction carries one UPDATE,
        /// two INSERTs and two procedure calls before Commit. req.Master must not be null, since
        /// its id drives every step.
        /// </summary>
        public void RefundPartGARNOREXOrderTrans(InsertGARNOREXOrderReq req)
        {
            IDbTransaction tran = null;
            IDbConnection conn = null;
            try
            {
                tran = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);
                // The connection is kept in a local because, in ADO.NET providers such as
                // SqlClient, a transaction's Connection property becomes null once the transaction
                // is committed or rolled back, and the finally block still has to close it.
                conn = tran.Connection;
                object[] paramsOut = null;
                // The master row is found by id, and the new total and shopReceiptAmount are
                // written as VarChar values taken straight from req.Master.
                string sql = "update wm_t_temp_master set total=@total,shopReceiptAmount=@shopReceiptAmount where id=@id";
                var pars = new DbPars[] { 
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@total",Value=req.Master.Total}
                    , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@shopReceiptAmount",Value=req.Master.shopReceiptAmount}
                    , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@id",Value=req.Master.id}
                };
                _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sql, out paramsOut, pars, CommandType.Text,tran);
                // A null or empty Detail list skips the inserts, but the header update, status
                // change and flow procedure still run and commit.
                if (req.Detail != null && req.Detail.Count > 0)
                {
                    foreach (wm_t_temp_detail d in req.Detail)
                    {
                        InsertGARNOREXOrderDetailTran(d, tran);
                    }
                }
                // req.Master.id is sent as @SheetNo, so the header id and the sheet number are
                // treated as the same key here.
                DbPars[] pars1 = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=req.Master.id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Status",Value="11"}
                };
                _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_wm_Pr_set_orderstatuss", out paramsOut, pars1,CommandType.StoredProcedure,tran);
                DbPars[] pars2 = new DbPars[] { 
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Oper_id",Value=req.Oper_id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Batch_no",Value=req.Batch_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@cash_no",Value=req.cash_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Pay_way",Value=req.Pay_way}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Branch_no",Value=req.Branch_no}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Id",Value=req.Master.id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Type",Value=req.Type}
                };
                // Unlike the full refund, the last step calls the _part procedure and passes its
                // parameters inline rather than through PushGARNOREXOrderTran.
                _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_wm_pr_insert_flow_part", out paramsOut, pars2, CommandType.StoredProcedure,tran);

                tran.Commit();
            }
            catch(Exception ex1)
            {
                // tran is null only when BeginTransaction itself threw, so there is nothing to
                // roll back in that case.
                if (tran != null)
                {
                    tran.Rollback();
                }
                SysLogHelper.Error(_sysLogChannel, ex1);
                // The failure is logged to the channel before being rethrown, so callers still see
                // an exception after the rollback.
                throw ex1;
            }
            finally
            {
                // If Close throws, that exception is logged and propagates from the finally block,
                // replacing any exception that was already leaving the catch block.
                try
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
                catch (Exception ex2)
                {
                    SysLogHelper.Error(_sysLogChannel, ex2);
                    throw ex2;
                }
            }
        }
        /// <summary>
        /// Full refund as one transaction: sets the order's status to "11" through
        /// ma_wm_Pr_set_orderstatuss, then records the flow through PushGARNOREXOrderTran using the
        /// same transaction, and commits only if both succeed. req.Master.id serves as both the
        /// sheet number and the flow Id. Failure handling and connection cleanup follow the same
        /// pattern as the partial refund.
        /// </summary>
        public void RefundAllGARNOREXOrderTrans(InsertGARNOREXOrderReq req)
        {
            IDbTransaction tran = null;
            IDbConnection conn = null;
            try
            {
                tran = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);
                // Captured before Commit for the same reason as in the partial refund: the finally
                // block needs the connection after the transaction has finished.
                conn = tran.Connection;
                object[] paramsOut = null;
                DbPars[] pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=req.Master.id}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Status",Value="11"}
                };
                _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_wm_Pr_set_orderstatuss", out paramsOut, pars,CommandType.StoredProcedure,tran);
                // Passing tran is what makes the flow insert part of this unit; the public
                // PushGARNOREXOrder would run it outside the transaction.
                PushGARNOREXOrderTran(req.Oper_id, req.Batch_no, req.cash_no, req.Pay_way, req.Branch_no, req.Master.id, req.Type,tran);
                tran.Commit();
            }
            catch(Exception ex1)
            {
                if (tran != null)
                {
                    tran.Rollback();
                }
                SysLogHelper.Error(_sysLogChannel, ex1);
                throw ex1;
            }
            finally
            {
                try
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
                catch (Exception ex2)
                {
                    SysLogHelper.Error(_sysLogChannel, ex2);
                    throw ex2;
                }
            }
        }

        /// <summary>
        /// Looks up an order's status through stored procedure ma_wm_Pr_get_orderstatuss, keyed by
        /// sheet number and type, and maps each returned row to CheckGARNOREXOrderResp.
        /// </summary>
        public List<CheckGARNOREXOrderResp> CheckGARNOREXOrderStatus(string sheetNo, string type)
        {
            DbPars[] pars = new DbPars[] { 
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=sheetNo}
                , new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Type",Value=type}
            };
            // The procedure name is passed where the other queries pass SQL text, and the flag
            // pattern differs from GetOrderStateResult's, so the flags must match the command kind
            // when the call is changed.
            return QueryData<CheckGARNOREXOrderResp>("ma_wm_Pr_get_orderstatuss", pars, false, true, false, false);
        }

        #endregion      
        #region 采购账款对账
        /// <summary>
        /// Inserts one purchase-statement header into ma_t_check_supsheet_master and returns the
        /// value of base.ExecuteNonQuery. Apart from Memo, which has Size 500, the parameters set
        /// no SqlDbType or Size, so typing is left to DbPars and the helper.
        /// </summary>
        public int InsertPurchaseACBillMaster(ma_t_check_supsheet_master req)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO ma_t_check_supsheet_master([Sheetno],[BranchId],[VoucherNo],[SupNo],[SupSheetAmount],[SheetAmount],[BalanceAmount],[OperId],[OperDate],[Memo],[UpFlag])\r\n                                 VALUES(@Sheetno,@BranchId,@VoucherNo,@SupNo,@SupSheetAmount,@SheetAmount,@BalanceAmount,@OperId,@OperDate,@Memo,@UpFlag)");
            var pars = new DbPars[] {
                new DbPars(){ParameterName="@Sheetno",Value=req.Sheetno}
                ,new DbPars(){ParameterName="@BranchId",Value=req.BranchId}
                ,new DbPars(){ParameterName="@VoucherNo",Value=req.VoucherNo}
                ,new DbPars(){ParameterName="@SupNo",Value=req.SupNo}
                ,new DbPars(){ParameterName="@SupSheetAmount",Value=string.IsNullOrWhiteSpace(req.SupSheetAmount)?"0":req.SupSheetAmount}
                ,new DbPars(){ParameterName="@SheetAmount",Value=string.IsNullOrWhiteSpace(req.SheetAmount)?"0":req.SheetAmount}
                ,new DbPars(){ParameterName="@BalanceAmount",Value=string.IsNullOrWhiteSpace(req.BalanceAmount)?"0":req.BalanceAmount}
                ,new DbPars(){ParameterName="@OperId",Value=req.OperId}
                ,new DbPars(){ParameterName="@OperDate",Value=req.OperDate}
                ,new DbPars(){ParameterName="@Memo",Value=req.Memo,Size=500}
                ,new DbPars(){ParameterName="@UpFlag",Value=req.UpFlag}
            };
            // The StringBuilder holds a single fixed statement, so ToString yields exactly the
            // INSERT above, including its embedded line break.
            return base.ExecuteNonQuery(sql.ToString(), pars, true, false, true, false);
        }
        #endregion
    }
}
