/*
 * Copies documents uploaded as a master record plus optional detail lines into staging tables,
 * then passes the sheet number to a stored procedure. It also reads lists of original sales
 * tickets. Each upload method follows the same order: clear the master rows keyed by sheet_no,
 * insert the master row, clear and insert the detail rows if any were sent, then run a procedure
 * with only the sheet_no and return what it gives back. The two read methods send an approve date
 * and a branch number to a procedure and map the rows it returns to typed response lists. Beyond
 * the inherited helpers, the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.DI.PDA
{
    public partial class PDADI : BaseDI
    {

        /// <summary>
        /// 批发销售上传(Power pda)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Int32 SmtSalesTicketWholesaleUpload(SmtSalesWholeSalesOrderTicketRequest req)
        {
            //先删除
            DeleteRowByColumn("sm_t_sales_ticket_master", "sheet_no", req.master.sheet_no);
            // Reused for the master and detail INSERT text. It is cleared before the detail
            // statement is built so the two statements do not run together.
            StringBuilder sbSql = new StringBuilder();
            // The sale_man column is filled from the request's order_man further down, so the
            // column and parameter names here do not match the model property.
            sbSql.Append("INSERT INTO sm_t_sales_ticket_master( [sheet_no],[branch_no],[cust_no],[oper_id],[oper_date],[sale_man],[total_amt],[up_flag],[memo])");
            sbSql.Append(" values (@sheet_no,@branch_no,@cust_no, @oper_id, @oper_date, @sale_man,@total_amt, @up_flag, @memo)");
            // Every string field is turned into "" when it is null or whitespace, so those columns
            // get an empty string rather than NULL. oper_date is the exception: "", "  " or any
            // casing of "null" (for example "NULL", which ToLower turns into "null") becomes a
            // null value, and any other text is passed on for the DateTime parameter. total_amt is
            // passed as it is.
            DbPars[] parsMaster = new DbPars[]{
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@cust_no",Value=string.IsNullOrWhiteSpace(req.master.cust_no)?"":req.master.cust_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@oper_id",Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id},
                new DbPars{SqlDbType = SqlDbType.DateTime, ParameterName="@oper_date",Value=string.IsNullOrWhiteSpace(req.master.oper_date) || req.master.oper_date.ToLower()=="null" ?null:req.master.oper_date},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sale_man",Value=string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man},
                new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@total_amt",Value=req.master.total_amt},            
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@up_flag",Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@memo",Value=string.IsNullOrWhiteSpace(req.master.Memo)?"":req.master.Memo},
            };
            // The result of the master insert is discarded. Only the procedure call at the end
            // decides what the method returns.
            ExecuteNonQuery(sbSql.ToString(), parsMaster, true, false, true, false);
            // When detail is null or empty, neither the detail delete nor the inserts run, so
            // detail rows already stored under this sheet_no stay as they are.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Clears detail rows that match the master's sheet_no before the loop inserts the
                // new lines. This delete runs only after the master insert.
                DeleteRowByColumn("sm_t_sales_ticket_detail", "sheet_no", req.master.sheet_no);
                // Clear drops the master statement so the builder holds only the detail INSERT,
                // which then stays the same for every line.
                sbSql.Clear();
                sbSql.Append("INSERT INTO [sm_t_sales_ticket_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],[actual_price],[actual_qty],[sub_amt],[flow_id])");
                sbSql.Append(" values (@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor, @actual_price, @actual_qty, @sub_amt,  @flow_id )");
                // Runs one INSERT per detail line, so a sheet with N lines makes N round trips. A
                // new parameter array is built for each line, while the SQL text is shared.
                foreach (var item in req.detail)
                {
                    // Each line's sheet_no comes from the line itself, not from the master. The
                    // price and quantity values are read from the model's actural_price and
                    // actural_qty properties. A blank flow_id is sent as the text "0"; for
                    // example, null or " " becomes "0", and "12" stays "12".
                    DbPars[] parsDetail = new DbPars[]{
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_no",Value=string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_subno",Value=string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@unit_no",Value=string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@unit_factor",Value=item.unit_factor},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_price",Value=item.actural_price},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_qty",Value=item.actural_qty},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@sub_amt",Value=item.sub_amt},
                    new DbPars{SqlDbType = SqlDbType.Decimal,ParameterName = "@flow_id",Value=string.IsNullOrWhiteSpace(item.flow_id)?"0":item.flow_id},
                };
                    // Uses the same flag arguments as the master insert, and its per-line result
                    // is not kept.
                    ExecuteNonQuery(sbSql.ToString(), parsDetail, true, false, true, false);
                }
            }
           // Only the master's sheet_no, sized to 50, is handed to the procedure. A blank sheet
           // number is sent as "", just as in the master insert.
           DbPars[] parsAll = new DbPars[] { 
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no }
            };
           // The first flag here is false, while every inline INSERT passes true, and the argument
           // is a procedure name rather than SQL text. The Int32 this call returns is the method's
           // result.
           return ExecuteNonQuery("pda_pr_insert_ticket_order", parsAll, false, false, true, false);
        }

        /// <summary>
        /// 调拨出库上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Int32 IctTransferOutUpload(Model.Erp.PDA.IctTransferOutRequest req)
        {
            // Runs before the master insert, keyed by the master's sheet_no, so an upload with the
            // same sheet number replaces its master row instead of adding a second one.
            DeleteRowByColumn("ic_t_transfer_out_master", "sheet_no", req.master.sheet_no);
            StringBuilder sbSql = new StringBuilder();
            // Fourteen columns, matched one for one by the parameters below, including trans_no
            // and the approve fields.
            sbSql.Append("INSERT INTO [ic_t_transfer_out_master]([sheet_no],[voucher_no],[branch_no],[d_branch_no],[oper_id],[oper_date],[order_man],[total_amt],[approve_oper],[approve_date],[approve_flag],[memo],[trans_no],[up_flag])");
            sbSql.Append(" values (@sheet_no,@voucher_no,@branch_no,@d_branch_no, @oper_id, @oper_date, @order_man,@total_amt, @approve_oper, @approve_date, @approve_flag, @memo, @trans_no,@up_flag)");
            // The string fields follow the same rule as the other uploads: null or whitespace
            // becomes "". Here oper_date and approve_date are sent as text and are not converted
            // to null. total_amt is passed without that substitution.
            DbPars[] parsMaster = new DbPars[]{
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@voucher_no",Value=string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@d_branch_no",Value=string.IsNullOrWhiteSpace(req.master.d_branch_no)?"":req.master.d_branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@oper_id",Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id},
                new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@oper_date",Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@order_man",Value=string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man},
                new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@total_amt",Value=req.master.total_amt},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_oper",Value=string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_date",Value=string.IsNullOrWhiteSpace(req.master.approve_date)?"":req.master.approve_date},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_flag",Value=string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@memo",Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@trans_no",Value=string.IsNullOrWhiteSpace(req.master.trans_no)?"":req.master.trans_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@up_flag",Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag},
            };
            // The master insert's count is ignored, and the detail section that follows is skipped
            // entirely when no lines were sent.
            ExecuteNonQuery(sbSql.ToString(), parsMaster, true, false, true, false);
            // Detail rows stored earlier for this sheet are deleted only inside this branch, so a
            // master-only upload leaves them untouched.
            if (req.detail != null && req.detail.Count > 0)
            {
                // The detail delete uses the master's sheet_no, while each inserted line carries
                // its own item.sheet_no.
                DeleteRowByColumn("ic_t_transfer_out_detail", "sheet_no", req.master.sheet_no);
                sbSql.Clear();
                // Unlike the transfer-in detail, this statement includes flow_id, which is passed
                // straight from each line without a default.
                sbSql.Append("INSERT INTO [ic_t_transfer_out_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],[original_price],[original_qty],[actual_price],[actual_qty],[sub_amt],[flow_id])");
                sbSql.Append(" values (@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor, @original_price, @original_qty,@actual_price, @actual_qty, @sub_amt,  @flow_id)");
                foreach (var item in req.detail)
                {
                    // String keys become "" when blank. The original and actual price and
                    // quantity, unit_factor, sub_amt and flow_id are passed exactly as the line
                    // holds them.
                    DbPars[] parsDetail = new DbPars[]{
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_no",Value=string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_subno",Value=string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@unit_no",Value=string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@unit_factor",Value=item.unit_factor},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@original_price",Value=item.original_price},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@original_qty",Value=item.original_qty},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_price",Value=item.actual_price},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_qty",Value=item.actual_qty},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@sub_amt",Value=item.sub_amt},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@flow_id",Value=item.flow_id},
                };
                    // Runs once per line with the shared SQL text. A failure on one line is not
                    // caught here.
                    ExecuteNonQuery(sbSql.ToString(), parsDetail, true, false, true, false);
                }
            }
            // The procedure gets only the sheet number. Any further processing of the staged
            // master and detail rows happens inside it.
            DbPars[] parsAll = new DbPars[] { 
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no }
            };
            // Returns the procedure call's Int32. The insert counts above do not affect the
            // result.
            return ExecuteNonQuery("pda_pr_insert_transfer_out", parsAll, false, false, true, false);
        }

        /// <summary>
        /// 调拨入库上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Int32 IctTransferInUpload(Model.Erp.PDA.IctTransferInRequest req)
        {
            // Same replace-by-sheet_no step as the other uploads, run before the master insert.
            DeleteRowByColumn("ic_t_transfer_in_master", "sheet_no", req.master.sheet_no);
            StringBuilder sbSql = new StringBuilder();
            // A verbatim string, so the line break and indentation end up inside the SQL text,
            // which SQL treats as whitespace. This master has no trans_no column.
            sbSql.Append(@"INSERT INTO [ic_t_transfer_in_master]([sheet_no],[voucher_no],[branch_no],[d_branch_no],[oper_id],
                                    [oper_date],[order_man],[total_amt],[approve_oper],[approve_date],[approve_flag],[memo],[up_flag])");
            sbSql.Append(" values (@sheet_no,@voucher_no,@branch_no,@d_branch_no, @oper_id, @oper_date,@order_man,@total_amt, @approve_oper, @approve_date,@approve_flag,@memo,@up_flag)");
            // Blank strings become "", and oper_date and approve_date are sent as text. total_amt
            // is passed as it is.
            DbPars[] parsMaster = new DbPars[]{
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@voucher_no",Value=string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@d_branch_no",Value=string.IsNullOrWhiteSpace(req.master.d_branch_no)?"":req.master.d_branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@oper_id",Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id},
                new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@oper_date",Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@order_man",Value=string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man},
                new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@total_amt",Value=req.master.total_amt},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_oper",Value=string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_date",Value=string.IsNullOrWhiteSpace(req.master.approve_date)?"":req.master.approve_date},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@approve_flag",Value=string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@memo",Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@up_flag",Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag},
            };
            // Inserts the single master row. Its result is discarded, as in the other uploads.
            ExecuteNonQuery(sbSql.ToString(), parsMaster, true, false, true, false);
            if (req.detail != null && req.detail.Count > 0)
            {
                // Clears detail rows for the master's sheet_no only when at least one line was
                // sent.
                DeleteRowByColumn("ic_t_transfer_in_detail", "sheet_no", req.master.sheet_no);
                sbSql.Clear();
                // Also a verbatim string with an embedded line break. This detail table gets no
                // flow_id column, so flow_id is not sent for transfer-in lines.
                sbSql.Append(@"INSERT INTO [ic_t_transfer_in_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],
                                    [original_price],[original_qty],[actual_price],[actual_qty],[sub_amt])");
                sbSql.Append(" values (@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor, @original_price,@original_qty,@actual_price, @actual_qty, @sub_amt)");
                foreach (var item in req.detail)
                {
                    // Ten parameters matching the ten columns. String keys fall back to "" when
                    // blank, and the numeric fields are passed as the line holds them.
                    DbPars[] parsDetail = new DbPars[]{
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_no",Value=string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_subno",Value=string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno},
                    new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@unit_no",Value=string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no},
                    new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@unit_factor",Value=item.unit_factor},
                    new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@original_price",Value=item.original_price},
                    new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@original_qty",Value=item.original_qty},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_price",Value=item.actual_price},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actual_qty",Value=item.actual_qty},
                    new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@sub_amt",Value=item.sub_amt},
                };
                    // One insert per line, reusing the same statement text built above the loop.
                    ExecuteNonQuery(sbSql.ToString(), parsDetail, true, false, true, false);
                }
            }
            // The procedure again receives only the sheet number, sized to 50, with "" for a blank
            // number.
            DbPars[] parsAll = new DbPars[] { 
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no }
            };
            // Its return value is what the caller sees for the whole upload.
            return ExecuteNonQuery("pda_pr_insert_transfer_in", parsAll, false, false, true, false);
        }

        /// <summary>
        /// 调拨要货上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Int32 CotTransferRequestAddUpload(Model.Erp.PDA.CotTransferRequestAddRequest req)
        {
            // Targets the _Add master table, keyed by sheet_no, before inserting so that a resend
            // replaces the master row.
            DeleteRowByColumn("co_t_transfer_request_master_Add", "sheet_no", req.master.sheet_no);
            StringBuilder sbSql = new StringBuilder();
            // Seven columns. Here the branches are in_branch_no and out_branch_no rather than
            // branch_no and d_branch_no.
            sbSql.Append("insert into co_t_transfer_request_master_Add(sheet_no,in_branch_no,out_branch_no,oper_id,oper_date,total_amt,up_flag)");
            sbSql.Append(" values (@sheet_no,@in_branch_no,@out_branch_no,@oper_id, @oper_date,  @total_amt, @up_flag)");
            // Blank string fields become "", oper_date is sent as text, and total_amt is passed
            // without substitution.
            DbPars[] parsMaster = new DbPars[]{
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@in_branch_no",Value=string.IsNullOrWhiteSpace(req.master.in_branch_no)?"":req.master.in_branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@out_branch_no",Value=string.IsNullOrWhiteSpace(req.master.out_branch_no)?"":req.master.out_branch_no},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@oper_id",Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id},
                new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@oper_date",Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date},
                new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@total_amt",Value=req.master.total_amt},
                new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@up_flag",Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag},
            };
            // The master insert's result is not used.
            ExecuteNonQuery(sbSql.ToString(), parsMaster, true, false, true, false);
            // Without detail lines, the detail table is left untouched and the flow goes straight
            // to the procedure call.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Deletes detail rows by the master's sheet_no ahead of the per-line inserts.
                DeleteRowByColumn("co_t_transfer_request_detail_Add", "sheet_no", req.master.sheet_no);
                sbSql.Clear();
                // In this table flow_id is the first column, and the price and quantity columns
                // are spelled actural_price and actural_qty, matching the parameter names below.
                sbSql.Append("INSERT INTO co_t_transfer_request_detail_Add (flow_id,sheet_no,item_no,item_subno, unit_no, unit_factor,actural_price,actural_qty,sub_amt)");
                sbSql.Append(" values (@flow_id,@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor,@actural_price, @actural_qty, @sub_amt)");
                foreach (var item in req.detail)
                {
                    // flow_id and unit_factor are passed as they are, with no blank-to-default
                    // substitution. The other string keys become "" when blank.
                    DbPars[] parsDetail = new DbPars[]{
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@flow_id",Value=item.flow_id},
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no},
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_no",Value=string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no},
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@item_subno",Value=string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno},
                     new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName="@unit_no",Value=string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no},
                     new DbPars{SqlDbType = SqlDbType.VarChar, ParameterName="@unit_factor",Value=item.unit_factor},
                     new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actural_price",Value=item.actural_price},
                     new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@actural_qty",Value=item.actural_qty},
                     new DbPars{SqlDbType = SqlDbType.Decimal, ParameterName="@sub_amt",Value=item.sub_amt}
                };
                    // Executes the shared detail INSERT for the current line.
                    ExecuteNonQuery(sbSql.ToString(), parsDetail, true, false, true, false);
                }
            }
            // Only the sheet number is given to the procedure, which handles the request from the
            // staged rows.
            DbPars[] parsAll = new DbPars[] { 
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no }
            };
            // Returns the procedure's Int32 as the upload result.
            return ExecuteNonQuery("pda_pr_insert_request", parsAll, false, false, true, false);
        }

        /// <summary>
        /// 下载原销售单list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SmtSalesTicketOriDetailResponse> GetSmtSalesTicketOriDetailList(SmtSalesTicketOriDetailRequest req)
        {
            // Both filters are sent as strings of size 50, with "" standing in for a null or
            // whitespace value. For example, an approve_date of " " is sent as "", while branch_no
            // is passed through when set.
            DbPars[] parsAll = new DbPars[] {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@approve_date", Value = string.IsNullOrWhiteSpace(req.approve_date) ? "" : req.approve_date },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no }
            };
            // The flag pattern (false, true, false, true) differs from the one the uploads use.
            // The procedure's rows are mapped to SmtSalesTicketOriDetailResponse and returned as a
            // list.
            return this.QueryData<SmtSalesTicketOriDetailResponse>("pda_pr_get_ticket_ori_detail", parsAll, false, true, false, true);
        }

        /// <summary>
        /// 下载原销售单list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SmtSalesTicketOriMasterResponse> GetSmtSalesTicketOriMasterList(SmtSalesTicketOriMasterRequest req)
        {
            // Takes the same two filters as the detail query, so a caller can fetch the master
            // list and the detail list with one request's values.
            DbPars[] parsAll = new DbPars[] { 
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@approve_date", Value = string.IsNullOrWhiteSpace(req.approve_date) ? "" : req.approve_date },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no }
            };
            // Maps the procedure's result rows to SmtSalesTicketOriMasterResponse, using the same
            // flag pattern as the detail query.
            return this.QueryData<SmtSalesTicketOriMasterResponse>("pda_pr_get_ticket_ori_master", parsAll, false, true, false, true);
        }


    }
}
