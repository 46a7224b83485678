/*
 * Writes sales-return and receiving-note master rows and sales-return detail rows with
 * parameterized INSERT text, and fetches receiving-note and return data by passing a routine name
 * and a parameter array to the inherited QueryData. Every method turns a request object or plain
 * strings into DbPars entries before handing them to BaseDI. Blank or whitespace text is replaced
 * with an empty string, with "0" for amount and count fields, or with null for dates. Two methods
 * read _sysLogChannel.productCode to choose extra columns or parameters, so the SQL or parameter
 * set sent depends on the configured product code. Apart from that code, the methods keep no state
 * between calls and can be called in any order.
 */
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        #region 销售退回
        /// <summary>
        /// Inserts one row into ma_t_sales_return_master from req and returns whatever
        /// base.ExecuteNonQuery returns for it. The amount fields Discount, RealAmt, PaidAmt and
        /// TotalAmt are sent as VarChar text. A blank amount becomes "0", and any other text is
        /// passed on unchecked.
        /// </summary>
        public int InsertSalesReturnMaster(MaTSalesReturnMasterReq req)
        {
            StringBuilder insertSql = new StringBuilder();
            // The column list and the VALUES list must keep the same order and count, and each
            // @name needs a matching ParameterName below. That includes @Sheetno, which is filled
            // from req.SheetNo.
            insertSql.Append(@"INSERT INTO [ma_t_sales_return_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");

            // Blank means null, empty or whitespace only. For example, a SupNo of "   " is stored
            // as "", while a Discount of "   " becomes "0". OperDate alone maps blank to a null
            // Value instead of empty text.
            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value=string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@VoucherNo",Value=string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CustNo",Value=string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderType",Value=string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Discount",Value=string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@RealAmt",Value=string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PaidAmt",Value=string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@TotalAmt",Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag}
                                 };
            return base.ExecuteNonQuery(insertSql.ToString(), parameters, true);
        }

        /// <summary>
        /// Inserts one sales-return line into ma_t_sales_return_detail. The base SQL and parameter
        /// list cover fifteen columns, and for certain product codes both are replaced or extended
        /// to also fill PfFactor and Pcs. Because the statement and parameters are built before
        /// that check, any new column has to be added to both statement texts and to the list.
        /// </summary>
        public int InsertSalesReturnDetail(MaTSalesReturnDetailReq req)
        {
            StringBuilder insertSql = new StringBuilder();

            insertSql.Append(@"INSERT INTO ma_t_sales_return_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo)");

            // A List is used rather than an array so that the product-code branch can append
            // parameters. When blank, FlowId defaults to "0", OldFlowId to "" and ProductDate to
            // null. Memo is passed as req.Memo with no blank check, so a null or whitespace memo
            // goes through as given.
            var list = new List<DbPars>() {  new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemSubno",Value=string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitNo",Value=string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitFactor",Value=string.IsNullOrWhiteSpace(req.UnitFactor)?"0":req.UnitFactor},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OriginalPrice",Value=string.IsNullOrWhiteSpace(req.OriginalPrice)?"0":req.OriginalPrice},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OriginalQty",Value=string.IsNullOrWhiteSpace(req.OriginalQty)?"0":req.OriginalQty},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ActuralPrice",Value=string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":req.ActuralPrice},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ActuralQty",Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SubAmt",Value=string.IsNullOrWhiteSpace(req.SubAmt)?"0":req.SubAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldFlowId",Value=string.IsNullOrWhiteSpace(req.OldFlowId)?"":req.OldFlowId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ProductDate",Value=string.IsNullOrWhiteSpace(req.ProductDate)?null:req.ProductDate},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SalePrice",Value=string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=req.Memo},
                                 };

            // Wrapping both the list and the code in commas makes this an exact token match. A
            // productCode of 15 gives ",15,", which is found; a code of 1 gives ",1,", which is
            // not found, even though "1" appears inside "15" and "19". A null code gives ",,",
            // which never matches.
            if (",4,15,19,21,29,".Contains("," + _sysLogChannel.productCode + ","))
            {

                // The builder is cleared first because it already holds the fifteen-column
                // statement. Appending without clearing would leave two INSERT statements in one
                // string.
                insertSql.Clear();
                insertSql.Append(@"INSERT INTO ma_t_sales_return_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo],[PfFactor],[Pcs])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo,@PfFactor,@Pcs)");
                // These two parameters are added only in this branch because the base statement
                // has no @PfFactor or @Pcs placeholders. Both default to "0" when blank and use
                // Size 200 instead of 500.
                list.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@PfFactor", Value = string.IsNullOrWhiteSpace(req.PfFactor) ? "0" : req.PfFactor });
                list.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
            }


            return base.ExecuteNonQuery(insertSql.ToString(), list.ToArray(), true);
        }

        /// <summary>
        /// Returns the rows that QueryData maps from ma_pr_get_receiving_note_info for one sheet
        /// number. A blank SheetNo is sent as "" rather than rejected, so the result for it depends
        /// entirely on that routine.
        /// </summary>
        public List<MaPrGetReceivingNoteInfoResp> GetReceivingNoteInfo(string SheetNo)
        {

            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo}
                                 
                                 };

            return QueryData<MaPrGetReceivingNoteInfoResp>("ma_pr_get_receiving_note_info", parameters);
        }

        public DataSet GetReceivingNoteList(string BeginDate, string EndDate, string OperId, string SupNo,string br, string SheetNo, string ItemId)
        {
            var list= new List<DbPars>(){ new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sup_no",Value=string.IsNullOrWhiteSpace(SupNo)?"":SupNo}
            };

            list.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = br }); 

            // Only the product codes in this list send @sheet_no, and with a larger Size of 8000.
            // For any other code the parameter is left out entirely rather than sent as empty. The
            // match is exact per token, as in InsertSalesReturnDetail: code 3 gives ",3,", which
            // ",32," does not match, while code 2 gives ",2," and is found.
            if (",18,32,2,27,5,24,13,".Contains("," + _sysLogChannel.productCode + ","))
            {
                 list.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(SheetNo) ? "" : SheetNo });
            }
            
                                 // @ItemId is added in every case, after the optional @sheet_no.
                                 // The call therefore sends six parameters, or seven when the
                                 // product code adds @sheet_no.
                                 list.Add( new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemId",Value=string.IsNullOrWhiteSpace(ItemId)?"":ItemId});
            
            


            return QueryData("ma_pr_get_receiving_note_list", list.ToArray());

        }

        public List<MaPrGetReceivingNoteOriinfoResp> GetReceivingNoteOriInfo(string SheetNo)
        {
            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo}
                                 };

            return QueryData<MaPrGetReceivingNoteOriinfoResp>("ma_pr_get_receiving_note_oriinfo", parameters);
        }

        public DataSet GetReceivingNoteOriList(string BeginDate, string EndDate, string OperId, string SupNo)
        {
            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@supno",Value=string.IsNullOrWhiteSpace(SupNo)?"":SupNo}
                                 };

            return QueryData("ma_pr_get_receiving_note_orilist", parameters);

        }

        /// <summary>
        /// Same single-parameter pattern as GetReceivingNoteInfo, but it returns the untyped
        /// DataSet from ma_pr_get_receiving_return_info. The caller reads tables and columns from
        /// it directly.
        /// </summary>
        public DataSet GetReceivingReturnInfo(string SheetNo)
        {
            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo}
                                
                                 };

            return QueryData("ma_pr_get_receiving_return_info", parameters);
        }

        public DataSet GetReceivingReturnList(MaPrGetReceivingReturnListReq req)
        {

            var pars = new List<DbPars>() {  new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(req.BeginDate)?"":req.BeginDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(req.EndDate)?"":req.EndDate},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sup_no",Value=string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                                 new DbPars(){SqlDbType=SqlDbType.VarChar,Size=2000,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo}
            };

            // BranchNo has no blank check, so null or whitespace reaches the routine unchanged.
            // ItemId on the next line falls back to "" like the other filters.
            pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = req.BranchNo });

            pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId });
            

            return QueryData("ma_pr_get_receiving_return_list", pars.ToArray());

        }

        #endregion

        #region 收货




        /// <summary>
        /// Passes a sheet number to ma_pr_insert_receiving_note through QueryData and returns the
        /// rows mapped to MaPrInsertReceivingNoteResp. This differs from the methods here that
        /// build INSERT text, which return the int from ExecuteNonQuery. A blank sheetNo is sent as
        /// "".
        /// </summary>
        public List<MaPrInsertReceivingNoteResp> InsertReceivingNote(string sheetNo)
        {

            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
                                 
                                 };

            return QueryData<MaPrInsertReceivingNoteResp>("ma_pr_insert_receiving_note", parameters);
        }

        /// <summary>
        /// Same column set, parameter list and blank-value defaults as InsertSalesReturnMaster, but
        /// the row goes to ma_t_receiving_note_master. The two methods are kept parallel by hand,
        /// so a new column has to be added to the SQL text and the parameter array of each.
        /// </summary>
        public int InsertReceivingNoteMaster(MaTReceivingNoteMasterReq req)
        {
            StringBuilder insertSql = new StringBuilder();
            insertSql.Append(@"INSERT INTO ma_t_receiving_note_master([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");

            // As in the return master, OperDate alone becomes null when blank, amounts default to
            // "0" and codes default to "". Every value is sent as VarChar with Size 500.
            DbPars[] parameters = { new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value=string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@VoucherNo",Value=string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CustNo",Value=string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderType",Value=string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Discount",Value=string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@RealAmt",Value=string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PaidAmt",Value=string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@TotalAmt",Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                                     new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag}
                                 };
            return base.ExecuteNonQuery(insertSql.ToString(), parameters, true);
        }



        #endregion

    }
}
