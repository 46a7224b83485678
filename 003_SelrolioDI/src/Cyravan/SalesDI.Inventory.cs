/*
 * Reads and writes inventory documents: fast scan stocktaking sheets, use, damage and other stock
 * bills, stocktaking lists, pre-check sheets and shelf-based stocktaking. Fast stocktaking and
 * pre-check headers are written with parameterized INSERT text. Their detail lines are bulk-copied
 * from a DataTable that ReflectionHelper builds from the request objects. Approval, listing and
 * most reads go through named stored procedures. A header and its lines are written by separate
 * calls, so the caller sets their order. Several methods change the SQL text, parameters or table
 * layout based on the product code held in _sysLogChannel, so the same request can write different
 * columns depending on the product.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        #region 快速扫描开单

        /// <summary>
        /// Builds the header INSERT and its parameters together. Null or whitespace text becomes
        /// "", and blank Discount, RealAmt, PaidAmt and TotalAmt become "0". A request with only
        /// SheetNo filled therefore still inserts, with zero amounts. Every value, amounts
        /// included, is sent as VarChar of size 500, so the database converts the text to the
        /// column types.
        /// </summary>
        public int InsertFastStocktakingMaster(MaTFastStocktakingMasterReq req)
        {
            var sqlStr = new StringBuilder();
            sqlStr.Append(@"INSERT INTO ma_t_fast_stocktaking_master([SheetNo],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");

            // OperDate is the only field that falls back to null instead of "" or "0" when blank.
            // The list is built before the product check so that the branch below only has to
            // append one parameter.
            var pList = new List<DbPars>()
            {
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@Sheetno",
                    Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@BranchId",
                    Value = string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@BranchIdDb",
                    Value = string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@VoucherNo",
                    Value =  string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@CustNo",
                    Value = string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@SupNo",
                    Value = string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@OrderType",
                    Value =  string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@Discount",
                    Value =  string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@RealAmt",
                    Value = string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@PaidAmt",
                    Value = string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@OperId",
                    Value =  string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@OperDate",
                    Value =  string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@OrderMan",
                    Value =  string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@TotalAmt",
                    Value = string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@Memo",
                    Value =  string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@UpFlag",
                    Value = string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag}
            };

            // For product codes 9, 2 and 27, the statement is replaced with one that also fills
            // ItemDeptno. The Clear is needed because Append alone would join two INSERT
            // statements into one text. The sixteen base parameters stay as they are and
            // ItemDeptno is appended. Any column added to the first INSERT must also be added to
            // this second text, or these products will not write it.
            if (new string[] { "9", "2", "27" }.Contains(_sysLogChannel.productCode))
            {
                //插入部门号
                sqlStr.Clear();
                sqlStr.Append(@"INSERT INTO ma_t_fast_stocktaking_master([SheetNo],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[ItemDeptno])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@ItemDeptno)");
                // ItemDeptno is declared with size 200, unlike the 500 used for the other
                // parameters; a blank value becomes "".
                pList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@ItemDeptno",
                    Value = string.IsNullOrWhiteSpace(req.ItemDeptno)?"":req.ItemDeptno});
            }
            // The first flag is true here, where the stored-procedure calls below pass false
            // together with a procedure name. The int returned comes straight from
            // ExecuteNonQuery.
            return ExecuteNonQuery(sqlStr.ToString(), pList.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// Fills defaults on every detail line, then bulk-copies the whole list to
        /// ma_t_fast_stocktaking_detail. Unlike the header, only null is replaced, so a whitespace
        /// string passes through unchanged. The defaults are written back into the caller's
        /// objects, so the caller's list shows them after the call. A null list throws at ForEach
        /// before anything is copied.
        /// </summary>
        public void InsertFastStocktakingDetail(List<MaTFastStocktakingDetailReq> req)
        {
            req.ForEach(r =>
            {
                // These defaults must be set before ToDataTable runs, because the table is built
                // from the current property values. FlowId and the numeric fields default to "0";
                // the keys and unit number default to "".
                r.FlowId = r.FlowId ?? "0";
                r.SheetNo = r.SheetNo ?? "";
                r.ItemId = r.ItemId ?? "";
                r.ItemSubno = r.ItemSubno ?? "";
                r.UnitNo = r.UnitNo ?? "";
                r.UnitFactor = r.UnitFactor ?? "0";
                r.ActuralPrice = r.ActuralPrice ?? "0";
                r.ActuralQty = r.ActuralQty ?? "0";
                r.SalePrice = r.SalePrice ?? "0";
            });
            // Copies into the connection string held in _currCustConStr. Nothing here links the
            // lines to a header: each line's SheetNo is the only tie to the row that
            // InsertFastStocktakingMaster wrote.
            _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, ReflectionHelper.ToDataTable<MaTFastStocktakingDetailReq>(req), "ma_t_fast_stocktaking_detail");
        }
        /// <summary>
        /// Runs the approval procedure for one sheet, sending a blank operator or sheet number as
        /// "". Both branches call the same procedure with the same parameters. They differ only in
        /// the fourth flag, chosen by ProductCodeType.IsYSAllSerie on the current product code.
        /// </summary>
        public int ApproveFastStocktaking(string operId, string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@OperId",
                Value=string.IsNullOrWhiteSpace(operId)?"":operId},
            new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@SheetNo",
                Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}};

            if (ProductCodeType.IsYSAllSerie(_sysLogChannel.productCode))
            {
                return ExecuteNonQuery("ma_pr_approve_fast_stocktaking", p, false, true, true, false);
            }
            else
            {
                return ExecuteNonQuery("ma_pr_approve_fast_stocktaking", p, false, false, true, false);

            }
        }

        #endregion

        #region 其他出入库

        /// <summary>
        /// The bill reads and writes in this region pass the sheet number as given. A null or
        /// whitespace value reaches the procedure unchanged, whereas the fast stocktaking methods
        /// blank it first.
        /// </summary>
        public DataSet StockGetUseBillInfo(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_get_UseBill_Info", p, false, true, false);
        }

        /// <summary>
        /// Although the name says insert, this calls QueryData and returns the procedure's result
        /// set as a DataSet, not a row count. StockInsertReportBadBill and StockInsertOtherBill
        /// follow the same pattern.
        /// </summary>
        public DataSet StockInsertUseBill(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_insert_UseBill", p, false, true, false);
        }

        /// <summary>
        /// The date range, operator, sheet and branch filters are passed without any null handling.
        /// The procedure decides what an empty or null filter means.
        /// </summary>
        public DataSet StockGetReportBadBillList(StockGetReportBadBillListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo}
            };

            return QueryData("ma_stock_get_ReportBadBill_List", p, false, true, false);
        }

        public DataSet StockGetReportBadBillInfo(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_get_ReportBadBill_Info", p, false, true, false);
        }

        public DataSet StockInsertReportBadBill(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_insert_ReportBadBill", p, false, true, false);
        }

        public DataSet StockGetOtherBillInfo(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_get_OtherBill_Info", p, false, true, false);
        }

        public DataSet StockInsertOtherBill(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=sheetNo} };
            return QueryData("ma_stock_insert_OtherBill", p, false, true, false);
        }

        /// <summary>
        /// Approves the other stock bills. Unlike ApproveFastStocktaking, it uses the same flags
        /// for every product and does not blank null values.
        /// </summary>
        public int StockApproveBill(StockApproveBillReq req)
        {
            DbPars[] p ={
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@OperId",Value=req.OperId},
                 new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@SheetNo", Value=req.SheetNo}
            };
            return ExecuteNonQuery("ma_stock_approve_Bill", p, false, true, true, false);
        }

        /// <summary>
        /// Lists brief sheet rows filtered by SheetType and OrderType; both values are passed
        /// unchanged.
        /// </summary>
        public DataSet StockSheetBriefList(StockSheetBriefListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@SheetType", Value=req.SheetType},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@OrderType", Value=req.OrderType}
            };
            return QueryData("ma_stock_sheet_brief_list", p, false, true, false);
        }

        #endregion

        #region 盘点
        /// <summary>
        /// Returns typed rows: the generic QueryData maps the procedure's result into
        /// MaPrGetFaststocktakingListResp objects instead of a DataSet. GetStocktakingList below
        /// has the same shape, with a different procedure and response type.
        /// </summary>
        public List<MaPrGetFaststocktakingListResp> GetFaststocktakingList(MaPrGetFaststocktakingListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo}
            };

            return QueryData<MaPrGetFaststocktakingListResp>("ma_pr_get_faststocktaking_list", p, false, true, false, false);
        }

        public List<MaPrGetStocktakingListResp> GetStocktakingList(MaPrGetStocktakingListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo}
            };

            return QueryData<MaPrGetStocktakingListResp>("ma_pr_get_stocktaking_list", p, false, true, false, false);
        }

        #endregion

        #region 领用出库

        /// <summary>
        /// Filters are passed unchanged, so null values reach ma_stock_get_UseBill_List as null.
        /// </summary>
        public DataSet StockGetUseBillList(StockGetUseBillListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo}
            };

            return QueryData("ma_stock_get_UseBill_List", p, false, true, false);
        }

        /// <summary>
        /// Each filter here uses ?? "", which turns null into an empty string but sends whitespace
        /// unchanged. StockGetUseBillList above sends null through as null.
        /// </summary>
        public DataSet StockGetOtherBillList(StockGetOtherBillListReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate??""} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo??""}
            };

            return QueryData("ma_stock_get_OtherBill_List", p, false, true, false);
        }
        #endregion

        #region 预盘点
        /// <summary>
        /// Lists pre-check sheets. It adds ShelfNo to the usual date, operator and branch filters,
        /// replacing each null with "".
        /// </summary>
        public DataSet GetPreCheckLists(PreStockCheckReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=req.BeginDate??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@end_date", Value=req.EndDate??""} ,
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@BranchNo", Value=req.BranchNo??""},
                 new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@ShelfNo", Value=req.ShelfNo??""}
            };

            return QueryData("ma_pr_get_pre_check_lists", p, false, true, false);
        }

        public DataSet GetPreCheckDetail(PreStockCheckReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo??""} };

            return QueryData("ma_pr_get_pre_check_info", p, false, true, false);
        }

        /// <summary>
        /// Runs ma_pr_insert_pre_check for one sheet and maps the returned rows into
        /// MaPrInsertStocktakingResp; a blank sheet number becomes "".
        /// </summary>
        public List<MaPrInsertStocktakingResp> InsertPreStockCheck(string sheetNo)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName="@sheet_no",
                Value=string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo} };

            return QueryData<MaPrInsertStocktakingResp>("ma_pr_insert_pre_check", p, false, true, false, false);
        }

        /// <summary>
        /// Writes one pre-check header row. OperDate ignores the request and uses the server's
        /// local clock, formatted as "yyyy-MM-dd HH:mm:ss" text but declared as DateTime. For
        /// example, a call at 14:05:09 server time stores 14:05:09 whatever the client's clock
        /// says. ShelfNo is passed unchanged, so a null is not replaced the way the other text
        /// fields are.
        /// </summary>
        public int InsertPreStockCheckMaster(PreStockCheckMaster req)
        {
            var sqlStr = new StringBuilder();
            sqlStr.Append(@"INSERT INTO ma_t_pre_check_master ([SheetNo],[BranchId],[OperId],[OperDate],[ShelfNo],[UpFlag],[Memo])
                                 VALUES(@SheetNo,@BranchId,@OperId,@OperDate,@ShelfNo,@UpFlag,@Memo)");

            var pList = new List<DbPars>()
            {
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@SheetNo",
                    Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@BranchId",
                    Value = string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@OperId",
                    Value = string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                new DbPars() { SqlDbType = SqlDbType.DateTime, Size = 500  , ParameterName = "@OperDate",
                    Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@ShelfNo",
                    Value = req.ShelfNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@UpFlag",
                    Value = string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@Memo",
                    Value = string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo}
            };

            // The branch is chosen by ProductCodeType.IsYS_ZYSerie, not by the literal code list
            // used in InsertFastStocktakingMaster. The column here is ItemDptNo, spelled
            // differently from ItemDeptno there. As above, the text is cleared and replaced, and
            // ItemDptNo is sent unchanged, null included.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode))
            {
                //插入部门号
                sqlStr.Clear();
                sqlStr.Append(@"INSERT INTO ma_t_pre_check_master ([SheetNo],[BranchId],[OperId],[OperDate],[ShelfNo],[UpFlag],[Memo],[ItemDptNo])
                                 VALUES(@SheetNo,@BranchId,@OperId,@OperDate,@ShelfNo,@UpFlag,@Memo,@ItemDptNo)");

                pList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500  , ParameterName = "@ItemDptNo",
                    Value = req.ItemDptNo});

            }
            return ExecuteNonQuery(sqlStr.ToString(), pList.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// Bulk-copies pre-check lines to ma_t_pre_check_detail without defaulting nulls, unlike
        /// InsertFastStocktakingDetail. Product codes 18 and 32 pass PreStockCheckDetail_Zhj as the
        /// second type to ToDataTable, and every other code passes PreStockCheckDetail_Base. The
        /// built table can therefore differ by product while the target table stays the same.
        /// </summary>
        public void InsertPreStockCheckDetail(List<PreStockCheckDetail> req)
        {
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, ReflectionHelper.ToDataTable<PreStockCheckDetail>(req, typeof(PreStockCheckDetail_Zhj)), "ma_t_pre_check_detail");
            }
            else
            {
                _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, ReflectionHelper.ToDataTable<PreStockCheckDetail>(req, typeof(PreStockCheckDetail_Base)), "ma_t_pre_check_detail");
            }

        }

        #endregion

        #region 开单货位盘点

        /// <summary>
        /// Lists shelves for one branch; a null branch number becomes "".
        /// </summary>
        public DataSet GetPreCheckShelfList(PreStockCheckReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@branch_no", Value=req.BranchNo??""}
            };
            return QueryData("ma_pr_get_stocktaking_shelflist", p, false, true, false);
        }

        public DataSet GetPreCheckListsWhenStockTaking(PreStockCheckWhenStockTakingReq req)
        {
            var pars = new List<DbPars> {
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@OperId", Value=req.OperId??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@branch_no", Value=req.BranchNo??""},
                 new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@pc_sheet_no", Value=req.PCSheetNo??""},
                 new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@ReCheck", Value=req.ReCheck??""},
            };

            // For product codes 9, 2 and 27 (the same list InsertFastStocktakingMaster checks),
            // @ItemDeptno is appended to the four base parameters. Using a List lets the parameter
            // count vary before ToArray. ItemDeptno is sent unchanged, null included, unlike the
            // other four values.
            if (new string[] { "9", "2", "27" }.Contains(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars()
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ItemDeptno",
                    Value = req.ItemDeptno
                });
            }

            return QueryData("ma_pr_get_stocktaking_prelist", pars.ToArray(), false, true, false);
        }

        /// <summary>
        /// Reads one stocktaking sheet's detail together with its pre-check sheet number; both
        /// values become "" when null.
        /// </summary>
        public DataSet GetPreCheckDetailWhenStockTaking(PreStockCheckWhenStockTakingReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo??""},
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@pc_sheet_no", Value=req.PCSheetNo??""}
            };
            return QueryData("ma_pr_get_stocktaking_preinfo", p, false, true, false);
        }

        /// <summary>
        /// Runs the shelf update procedure for one sheet. Unlike the approval calls above, its
        /// fourth flag is false, and the int returned comes straight from ExecuteNonQuery.
        /// </summary>
        public int UpdatePreCheckShelf(PreStockCheckWhenStockTakingReq req)
        {
            DbPars[] p = { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName="@sheet_no", Value=req.SheetNo??""}
            };
            return ExecuteNonQuery("ma_pr_update_stocktaking_shelf", p, false, false, true, false);
        }


        #endregion
    }
}
