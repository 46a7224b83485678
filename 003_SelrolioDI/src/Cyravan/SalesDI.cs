/*
 * Reads and updates sales documents, sales orders, sales returns, their payments and work orders
 * through BaseDI: most methods wrap their arguments as VarChar DbPars and call a named stored
 * procedure through QueryData or ExecuteNonQuery. The payment backup table and the work-order
 * master insert use literal SQL instead. Blank or whitespace arguments are usually replaced with
 * an empty string, and in a few places with "0" or null, so the procedures receive a value rather
 * than a missing argument. Several methods read productCode from the _sysLogChannel passed to the
 * constructor and, for some codes, add an extra parameter or pass extra flags. The backup table is
 * written by InsertSaleTicketPayBak, checked by IsSaleTicketPayInserted, read back by
 * GetAllSaleTicketPayBakData and cleared by AppNo and SheetNo through DeleteSaleTicketPayBakData.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        /// <summary>
        /// The channel goes to BaseDI, and its productCode later decides which optional parameters
        /// and flags GetSalesInfo, GetSalesList, GetSalesOrderInfo and the three Approve methods
        /// send.
        /// </summary>
        public SalesDI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
        }

        /// <summary>
        /// 获取销售单详细信息
        /// </summary>
        /// <param name="SheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetSalesDetailResp> GetSalesDetail(string SheetNo)
        {
            // A null or blank SheetNo is sent as "" rather than as a database null, so the
            // procedure is always called with a string.
            DbPars[] dbPars = {
                    new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value = string.IsNullOrWhiteSpace(SheetNo) ? "" :SheetNo}
                };
            // The generic QueryData maps the procedure's result rows onto MaPrGetSalesDetailResp
            // and returns them as a list. The untyped overload used by GetSalesInfo returns a raw
            // DataSet instead.
            return base.QueryData<MaPrGetSalesDetailResp>("ma_pr_get_sales_detail", dbPars);

        }
        /// <summary>
        /// 查询销售单头
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="sheetType"></param>
        /// <returns></returns>
        public DataSet GetSalesInfo(string sheetNo, string sheetType)
        {
            List<DbPars> dbParList = new List<DbPars>();
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo });
            // This membership test wraps the code in commas so that only whole entries match. For
            // example, productCode "27" becomes ",27,", which is found, while "7" becomes ",7,",
            // which is not, even though "7" appears inside "27". A null code gives ",,", which
            // never matches.
            if (",2,27,5,24,".Contains("," + base._sysLogChannel.productCode + ","))
            {
                // @sheet_type is sent only for the listed codes, so for any other code the
                // procedure is called with @sheet_no alone.
                dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@sheet_type", Value = string.IsNullOrWhiteSpace(sheetType) ? "" : sheetType });
            }
            // The parameters are passed as one array, and the optional @sheet_type comes after
            // @sheet_no.
            return base.QueryData("ma_pr_get_sales_info", dbParList.ToArray());
        }

        /// <summary>
        /// 获取销售单列表(销售管理使用)
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="operId">操作人</param>
        /// <param name="custNo">客户代码</param>
        /// <param name="payStatus">支付状态</param>
        /// <param name="sheetNo">销售单据编号</param>
        /// <returns></returns>
        public DataSet GetSalesList(string beginDate, string endDate, string operId, string custNo, string payStatus, string itemId, string sheetNo = "")
        {
            List<DbPars> dbParList = new List<DbPars>();
            // All the filters share the same rule: a missing or blank value is sent as "", which
            // the procedure receives as an empty filter.
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@begin_date", Value = string.IsNullOrWhiteSpace(beginDate) ? "" : beginDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@end_date", Value = string.IsNullOrWhiteSpace(endDate) ? "" : endDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@custno", Value = string.IsNullOrWhiteSpace(custNo) ? "" : custNo });
            // PayStatus is the one filter here that defaults to "0" instead of "" when blank.
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PayStatus", Value = string.IsNullOrWhiteSpace(payStatus) ? "0" : payStatus });
            // The same comma-wrapped test as in GetSalesInfo, but with 18 and 32 added to the
            // list. Only these codes get the optional @sheet_no, which is why sheetNo defaults to
            // "" and callers may omit it.
            if (",2,27,5,24,18,32,".Contains("," + base._sysLogChannel.productCode + ",")) {
                // @sheet_no is declared with Size 8000, unlike the 500 used for the other filters.
                dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo });

            }
            // @ItemId is added after the optional @sheet_no, so its position in the array depends
            // on the product code.
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(itemId) ? "" : itemId });
            // The result is returned as an untyped DataSet, so callers read the tables and columns
            // the procedure produces.
            return base.QueryData("ma_pr_get_sales_list", dbParList.ToArray());

        }

        /// <summary>
        /// 获取销售订单头
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSalesOrderInfo(MaPrGetSalesOrderInfoReq req)
        {

            // req.SheetNo and req.SheetType are passed as they are, without the blank-to-"" rule,
            // so a null reaches the parameter unchanged. A null req throws before any query runs.
            List<DbPars> dbPars = new List<DbPars>();
            dbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = req.SheetNo });
            // @sheet_type is added when the code belongs to the IsYS_ZYSerie group, is exactly
            // "9", or belongs to the IsWXAllSerie group. Every other code sends only @sheet_no.
            if (ProductCodeType.IsYS_ZYSerie(base._sysLogChannel.productCode) 
                || base._sysLogChannel.productCode == "9" 
                || ProductCodeType.IsWXAllSerie(base._sysLogChannel.productCode))
            {
                dbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_type", Value = req.SheetType });
            }
            // This call uses the untyped QueryData overload, so the order header comes back as a
            // DataSet.
            return QueryData("ma_pr_get_sales_order_info", dbPars.ToArray());
        }
        /// <summary>
        /// 获取销售订单列表(销售管理使用)
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="operId">操作人</param>
        /// <param name="custNo">客户代码</param>
        /// <returns></returns>
        public DataSet GetSalesOrderList(string beginDate, string endDate, string operId, string custNo, string itemId)
        {
            //执行存储过程
            List<DbPars> dbParList = new List<DbPars>();
            // These are the same date, operator, customer and item filters as GetSalesList, but
            // the customer parameter is named @cust_no here, and there is no pay-status or
            // sheet-number filter.
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@begin_date", Value = string.IsNullOrWhiteSpace(beginDate) ? "" : beginDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@end_date", Value = string.IsNullOrWhiteSpace(endDate) ? "" : endDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@cust_no", Value = string.IsNullOrWhiteSpace(custNo) ? "" : custNo });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(itemId) ? "" : itemId });
            // No product-code branching happens here: every caller sends the same five parameters.
            return base.QueryData("ma_pr_get_sales_order_list", dbParList.ToArray());
        }
        /// <summary>
        /// 获取销售订单列表(原始单)
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="operId">操作人</param>
        /// <param name="custNo">客户代码</param>
        /// <returns></returns>
        public List<MaPrGetSalesOrderOriListResp> GetSalesOrderOriList(string beginDate, string endDate, string operId, string custNo) {
            // All four filters use the blank-to-"" rule and are bound by name. The customer filter
            // is named @custno in this procedure.
            DbPars[] dbpars ={
                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace( beginDate)? "" : beginDate},
                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace( endDate)? "" : endDate},
                      new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace( operId)? "" : operId},
                            new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@custno",Value= string.IsNullOrWhiteSpace(custNo)?"": custNo }
                   };
            // Results are mapped onto MaPrGetSalesOrderOriListResp objects rather than returned as
            // a DataSet.
            return QueryData<MaPrGetSalesOrderOriListResp>("ma_pr_get_sales_order_orilist", dbpars);

        }
        /// <summary>
        /// 获取销售单列表(原始单)
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="operId">操作人</param>
        /// <param name="custNo">客户代码</param>
        /// <returns></returns>
        public List<MaPrGetSalesOriListResp> GetSalesOriList(string beginDate, string endDate, string operId, string custNo) {
            // These are the same four filters as GetSalesOrderOriList, sent to the sales-document
            // procedure instead of the sales-order one.
            DbPars[] dbpars ={
                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace( beginDate)? "" : beginDate},
                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace( endDate)? "" : endDate},
                      new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace( operId)? "" : operId},
                            new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@custno",Value= string.IsNullOrWhiteSpace(custNo)?"": custNo }
                   };
            // Results are mapped onto MaPrGetSalesOriListResp.
            return QueryData<MaPrGetSalesOriListResp>("ma_pr_get_sales_orilist", dbpars);
        }
        /// <summary>
        /// 获取销售退货单头
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetSalesReturnInfoResp> GetSalesReturnInfo(string sheetNo) {

            // Only the sheet number is sent. A blank value reaches the procedure as "".
            DbPars[] dbpars ={
                  new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value= string.IsNullOrWhiteSpace(sheetNo)? "": sheetNo}
                   };
            // The header is returned as a typed list, so a sheet number with no match gives
            // whatever empty result QueryData produces for no rows.
            return QueryData<MaPrGetSalesReturnInfoResp>("ma_pr_get_sales_return_info", dbpars);
        }
        /// <summary>
        /// 获取销售退货单列表(销售管理使用)
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="operId">操作人</param>
        /// <param name="custNo">客户代码</param>
        /// <returns></returns>
        public List<MaPrGetSalesReturnListResp> GetSalesReturnList(string beginDate, string endDate, string operId, string custNo, string itemId) {
            //执行存储过程
            List<DbPars> dbParList = new List<DbPars>();
            // These are the same filters as GetSalesOrderList, except that the customer parameter
            // is @custno.
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@begin_date", Value = string.IsNullOrWhiteSpace(beginDate) ? "" : beginDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@end_date", Value = string.IsNullOrWhiteSpace(endDate) ? "" : endDate });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@custno", Value = string.IsNullOrWhiteSpace(custNo) ? "" : custNo });
            dbParList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(itemId) ? "" : itemId });

            // The typed QueryData overload maps each returned row onto MaPrGetSalesReturnListResp.
            return base.QueryData<MaPrGetSalesReturnListResp>("ma_pr_get_sales_return_list", dbParList.ToArray());
        }
        /// <summary>
        /// 作废销售订单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int DiscardSalesOrder(string operId, string sheetNo) {
            // The operator and sheet number both use the blank-to-"" rule before the procedure
            // runs.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= string.IsNullOrWhiteSpace(operId)?"" : operId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo)?"" : sheetNo }

            };
            // The procedure's integer result from ExecuteNonQuery is returned to the caller
            // unchanged.
            return ExecuteNonQuery("ma_pr_discard_sales_order", dbPars);
        }
        /// <summary>
        /// 审核销售单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int ApproveSales(string operId, string sheetNo) {
            // The same two parameters are built for every product code. Only the way the call is
            // made differs.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= string.IsNullOrWhiteSpace(operId)?"" : operId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo)?"" : sheetNo }
            };
            // For IsYS_ZYSerie codes and code "9", ExecuteNonQuery receives two extra arguments,
            // false and true. All other codes use the call with only the procedure name and
            // parameters.
            if (ProductCodeType.IsYS_ZYSerie(base._sysLogChannel.productCode) || base._sysLogChannel.productCode == "9")
            {
                // The procedure name and parameters are identical in both branches. Only the
                // trailing flags change.
                return ExecuteNonQuery("ma_pr_approve_sales", dbPars, false, true);
            }
            return ExecuteNonQuery("ma_pr_approve_sales", dbPars);
        }
        /// <summary>
        ///  审核销售订单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int ApproveSalesOrder(string operId, string sheetNo) {
            // The parameters are built the same way as in ApproveSales, and the procedure is
            // ma_pr_approve_sales_order.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= string.IsNullOrWhiteSpace(operId)?"" : operId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo)?"" : sheetNo }
            };
            // The same product-code split as ApproveSales decides whether the false and true flags
            // are passed.
            if (ProductCodeType.IsYS_ZYSerie(base._sysLogChannel.productCode)
                || base._sysLogChannel.productCode == "9")
            {
                return ExecuteNonQuery("ma_pr_approve_sales_order", dbPars, false, true);
            }
            return ExecuteNonQuery("ma_pr_approve_sales_order", dbPars);
        }

        /// <summary>
        /// 审核销售退货单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int ApproveSalesReturn(string operId, string sheetNo)
        {
            // The parameters are built the same way as in the other approval methods, here for
            // ma_pr_approve_sales_return.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= string.IsNullOrWhiteSpace(operId)?"" : operId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo)?"" : sheetNo }
            };
            // The same product-code split as ApproveSales and ApproveSalesOrder applies.
            if (ProductCodeType.IsYS_ZYSerie(base._sysLogChannel.productCode)
                || base._sysLogChannel.productCode == "9")
            {
                return ExecuteNonQuery("ma_pr_approve_sales_return", dbPars, false, true);
            }
            return ExecuteNonQuery("ma_pr_approve_sales_return", dbPars);
        }
        /// <summary>
        /// 获取销售单收款信息
        /// </summary>
        /// <param name="sheetNo">销售单号</param>
        /// <returns></returns>
        public DataSet GetSaleTicketPay(string sheetNo)
        {
            // A single @SheetNo parameter is sent, with a blank value turned into "".
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo)?"" : sheetNo }
            };
            // The payment details come back as an untyped DataSet.
            return QueryData("ma_pr_get_saleticket_pay", dbPars);
        }
        /// <summary>
        /// Fetches payment bills by date range, customer and operator, and returns the procedure's
        /// result as a DataSet.
        /// </summary>
        public DataSet GetSaleTicketPayBill(GetSaleTicketPayBillReq req)
        {
           
            // All four values come straight from req, without the blank-to-"" rule, so nulls are
            // passed through. A null req throws here.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@startdate",Value=req.StartDate},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@enddate",Value=req.EndDate },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@custno",Value=  req.CustNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=req.OperId }
            };
            return QueryData("ma_pr_get_saleticket_paybill", dbPars);
        }

        /// <summary>
        /// Despite returning nothing, this runs ma_pr_insert_saleticket_pay inside the caller's
        /// transaction, so the insert commits or rolls back with that transaction.
        /// </summary>
        public void GetInsertSaleTicketPayParms(InsertSaleTicketPayReq req, IDbTransaction tran)
        {
            // Amounts are declared as Decimal, and the remaining values as VarChar. All come from
            // req unmodified.
            DbPars[] dbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= req.SheetNo },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PayWay",Value= req.PayWay },
                new DbPars(){SqlDbType=SqlDbType.Decimal,Size=100,ParameterName="@PayAmount",Value= req.PayAmount },
                new DbPars(){SqlDbType=SqlDbType.Decimal,Size=100,ParameterName="@DisAmount",Value= req.DisAmount },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= req.OperId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CardId",Value= req.CardId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@XddNo",Value= req.XddNo },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@AppNo",Value= req.AppNo}

            };

            // The helper's output parameter array is required by its signature, but it is not read
            // afterwards.
            object[] paramarr;
            // The call goes directly to _dbDataSourceHelper with the connection string in
            // _currCustConStr.Value, because the tran argument must be forwarded. The procedure's
            // return value is discarded.
            _dbDataSourceHelper.ExecuteNonQuery(base._currCustConStr.Value, "ma_pr_insert_saleticket_pay",out paramarr, dbPars, commandType: CommandType.StoredProcedure,dbTran: tran);
        }
        /// <summary>
        /// 插入销售单收款信息补偿表
        /// </summary>
        /// <param name="req"></param>
        public void InsertSaleTicketPayBak(InsertSaleTicketPayReq req)
        {
            // Writes one payment record into ma_t_sales_order_pay_bak, the table that the later
            // methods check, read and delete from.
            StringBuilder sql = new StringBuilder();
            // The column list and the VALUES list below name the same 12 fields in the same order.
            // Any column added to one must be added to the other and to the parameter array.
            sql.Append("INSERT INTO [ma_t_sales_order_pay_bak](" + "[AppNo],[SheetNo],[PayWay],[PayAmount],[DisAmount],[OperId],[CardId],[XddNo],[CreateDate],[XqOrderNo],[XqOrderType],[EncryptBalance]" +
                ")");
            sql.Append(" values (@AppNo,@SheetNo,@PayWay,@PayAmount,@DisAmount,@OperId, @CardId,@XddNo,@CreateDate,@XqOrderNo,@XqOrderType,@EncryptBalance)");

            // Apart from CreateDate, every value comes from req unchanged, including XqOrderNo,
            // XqOrderType and EncryptBalance, which the stored-procedure insert above does not
            // send.
            DbPars[] DbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@AppNo",Value= req.AppNo},
                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= req.SheetNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PayWay",Value= req.PayWay },
                new DbPars(){SqlDbType=SqlDbType.Decimal,Size=100,ParameterName="@PayAmount",Value= req.PayAmount },
                new DbPars(){SqlDbType=SqlDbType.Decimal,Size=100,ParameterName="@DisAmount",Value= req.DisAmount },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= req.OperId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CardId",Value= req.CardId },
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@XddNo",Value= req.XddNo },
                  new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CreateDate",Value= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@XqOrderNo",Value= req.XqOrderNo },
                      new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@XqOrderType",Value= req.XqOrderType },
                      new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@EncryptBalance",Value= req.EncryptBalance }

            };

          // This passes literal SQL text with a trailing true argument, where the procedure calls
          // elsewhere in the class pass only a procedure name and parameters. Any return value is
          // ignored.
          ExecuteNonQuery(sql.ToString(), DbPars, true);
        }
        /// <summary>
        /// 判断销售单收款信息是否已插入
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public bool IsSaleTicketPayInserted(string sheetNo)
        {
            // The parameter is declared with Size 255 here, where most other methods use 500.
            DbPars[] dbPars ={
                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@sheetNo",Value= sheetNo }
            };
            // The count is always one row, so the scalar exists even when no backup row matches,
            // in which case it is 0.
            string sql = "SELECT count(1) as upflag FROM ma_t_sales_order_pay_bak where SheetNo = @sheetNo ";
            // The count is read back as a string and converted below.
            string count = ExecuteScalar<string>(sql, dbPars, true, true, false);
            // A null scalar gives false. Otherwise the string is trimmed and converted, so "2 "
            // becomes 2 and gives true, while "0" gives false.
            if (count != null && ConvertHelper.To<int>(count.Trim()) >= 1) { return true; }
            return false;
        }
        /// <summary>
        /// 从补偿表中获取五天前的补偿数据
        /// </summary>
        /// <returns></returns>
        public List<InsertSaleTicketPayReq2> GetAllSaleTicketPayBakData()
        {
            // A row is returned when XqOrderType is not '1' and fewer than six day boundaries have
            // passed since CreateDate. In SQL a NULL XqOrderType makes the != test unknown, so
            // such rows are excluded. DateDiff(dd) counts calendar-day changes, so a row created
            // late yesterday already counts as 1.
            string sql = "select * from ma_t_sales_order_pay_bak where XqOrderType!='1' and DateDiff(dd,CreateDate,getdate())<=5";
            // Null is passed because the query has no parameters, and each row is mapped onto
            // InsertSaleTicketPayReq2.
            return QueryData<InsertSaleTicketPayReq2>(sql, null, true);
        }
        public void DeleteSaleTicketPayBakData(string appNo,string sheetNo)
        {
            // Only rows matching both AppNo and SheetNo are removed, so another row for the same
            // sheet with a different AppNo stays.
            string sql ="delete from ma_t_sales_order_pay_bak where AppNo=@AppNo and SheetNo=@SheetNo";
            DbPars[] DbPars ={
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@AppNo",Value= appNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@SheetNo",Value= sheetNo}
            };
            // The delete is issued through QueryData, and the returned list is discarded.
            QueryData<InsertSaleTicketPayReq2>(sql.ToString(), DbPars, true);
        }


        /// <summary>
        /// 自动组合拆借单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrWorkOrderResp> InsertWorkOrder(string sheetNo)
        {
            // A blank sheet number becomes "" before the procedure runs.
            DbPars[] dbPars ={
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
                };

            // The procedure's result rows are returned as MaPrWorkOrderResp objects.
            return QueryData<MaPrWorkOrderResp>("ma_pr_insert_WorkOrder",dbPars);
        }

        /// <summary>
        /// 插入销售业务单据组合拆借信息头
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>

        public int InsertWorkOrderMaster(Master req)
        {
            // Passes null as the transaction and returns whatever the transactional version
            // returns.
            return GetInsertWorkOrderMasterTransResp(req, null);

        }
        /// <summary>
        /// 插入销售业务单据组合拆借信息头
        /// </summary>
        /// <param name="req"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int GetInsertWorkOrderMasterTransResp(Master req, IDbTransaction tran)
        {
            // The INSERT names 11 columns, matched one-to-one and in order by the 11 parameters
            // below.
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO [ma_t_WorkOrder_master]([SheetNo],[BranchId],[BranchIdDb],[CombSplitType],[BomNo],[BomQty],[OperId],[OperDate],[SheetBrief],[Memo],[UpFlag])"
                         + @"VALUES(@SheetNo,@BranchId,@BranchIdDb,@CombSplitType,@BomNo,@BomQty,@OperId,@OperDate,@SheetBrief,@Memo,@UpFlag)");
            List<DbPars> dbPars = new List<DbPars>(){
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value= string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value= string.IsNullOrWhiteSpace(req.BranchId) ? "" : req.BranchId },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value= string.IsNullOrWhiteSpace(req.BranchIdDb) ? "" : req.BranchIdDb },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CombSplitType",Value= string.IsNullOrWhiteSpace(req.CombSplitType) ? "" : req.CombSplitType },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BomNo",Value= string.IsNullOrWhiteSpace(req.BomNo) ? "" : req.BomNo },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BomQty",Value= string.IsNullOrWhiteSpace(req.BomQty) ? "0" : req.BomQty },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value= string.IsNullOrWhiteSpace(req.OperId) ? "" : req.OperId },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value= string.IsNullOrWhiteSpace(req.OperDate) ? null : req.OperDate },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetBrief",Value= string.IsNullOrWhiteSpace(req.SheetBrief) ? "" : req.SheetBrief },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value= string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo },
                    new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value= string.IsNullOrWhiteSpace(req.UpFlag) ? "" : req.UpFlag }
                };

            // The output parameter array exists only to satisfy the helper's signature.
            object[] paramarr;
            // The statement runs as CommandType.Text on the connection string in
            // _currCustConStr.Value within tran, and the helper's integer result is returned to
            // the caller.
            return _dbDataSourceHelper.ExecuteNonQuery(base._currCustConStr.Value, sql.ToString(), out paramarr, dbPars.ToArray(), commandType: CommandType.Text, dbTran: tran);
        }
        /// <summary>
        /// 插入销售业务单据组合拆借详细成品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertWorkOrderProduct(ProductItem req)
        {
            // Passes null as the transaction to GetInsertWorkOrderProductTransResp and returns its
            // result unchanged.
            return GetInsertWorkOrderProductTransResp(req, null);
        }
    }
}
