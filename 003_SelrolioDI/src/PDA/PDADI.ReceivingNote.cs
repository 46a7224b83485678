/*
 * Reads and writes PDA data through the QueryData and ExecuteNonQuery helpers inherited from
 * BaseDI. The Get methods copy request fields into DbPars arrays, pass them to stored procedures
 * and return typed lists. The Upload methods follow a fixed order. First they delete the old rows
 * for a key. Then they insert the new master and detail rows. Last they call a stored procedure
 * with that same key and return its result. Blank request strings become "" before binding, and
 * blank or "null" date strings become null. Several reads choose between a cyravan_ and a pda_
 * procedure, depending on whether ProductCodeType.IsWXAllSerie accepts the product code held in
 * _sysLogChannel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selrolio.Model.Sys.DBHelp;
using System.Data;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;

namespace Selrolio.DI.PDA {
    ///<summary>
    ///PDA接口数据存储类
    ///</summary>
    public partial class PDADI : BaseDI {


        /// <summary>
        /// Returns the rows from pda_pr_get_spec_price for one branch. A null or whitespace
        /// branch_no is sent as "", so the parameter is never null.
        /// </summary>
        public List<PostSpecPrice> GetPostSpecPriceList(PostSpecPriceRequest req)
        {

            DbPars[] dbSrcParameter = new DbPars[1] {
        new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};


            // Every QueryData call in this class passes the flags false, true, false, true after
            // the parameter array. Keep them matching when adding another read.
            return QueryData<PostSpecPrice>("pda_pr_get_spec_price", dbSrcParameter, false, true, false, true);
        }
        /// <summary>
        /// Loads operators for a branch and passes row_version along with branch_no. The product
        /// code decides which procedure runs, and both procedures get the same two parameters.
        /// </summary>
        public List<SatOperator> GetSatOperatorList(SatOperatorRequest req)
        {

            // These parameters set only a name and a value. No SqlDbType or Size is given, unlike
            // the other reads in this class.
            DbPars[] dbSrcParameter = new DbPars[2] {
        new DbPars(){ ParameterName="@row_version",Value=(string.IsNullOrWhiteSpace(req.row_version)?"":req.row_version) }
        ,new DbPars(){ ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};
            // A product code in the WX series goes to the cyravan_ procedure. Every other code,
            // including one the check does not recognise, falls through to the pda_ procedure.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return QueryData<SatOperator>("cyravan_pr_get_operator", dbSrcParameter, false, true, false, true);
            }
            else
            {
                return QueryData<SatOperator>("pda_pr_get_operator", dbSrcParameter, false, true, false, true);
            }
        }

        /// <summary>
        /// PDA [根据经手人ID获取经手人]
        /// </summary>
        public List<SatOperator> GetSatOperator(SatOperatorRequest1 req)
        {

            // Both keys are bound as VarChar with no Size. A blank oper_id becomes "" and goes to
            // pda_pr_get_operator_app as is, so the procedure decides what an empty id matches.
            DbPars[] dbSrcParameter = new DbPars[2] {
                    new DbPars(){ SqlDbType=SqlDbType.VarChar, ParameterName="@oper_id",Value=(string.IsNullOrWhiteSpace(req.oper_id)?"":req.oper_id) },
                    new DbPars(){ SqlDbType=SqlDbType.VarChar, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};


            return QueryData<SatOperator>("pda_pr_get_operator_app", dbSrcParameter, false, true, false, true);
        }
        /// <summary>
        /// Returns operator grant rows for one branch from pda_pr_get_oper_grant. A blank branch_no
        /// becomes "", as in the other reads.
        /// </summary>
        public List<SatOperGrant> GetSatOperGrantList(SatOperGrantRequest req)
        {

            DbPars[] dbSrcParameter = new DbPars[1] {
        new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};


            return QueryData<SatOperGrant>("pda_pr_get_oper_grant", dbSrcParameter, false, true, false, true);
        }
        /// <summary>
        /// Reads no fields from the request. Both procedures get a null parameter array, so the
        /// result depends only on which procedure the product code selects.
        /// </summary>
        public List<SystSystem> GetSystSystemList(SystSystemRequest req)
        {
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return QueryData<SystSystem>("cyravan_pr_get_system", null, false, true, false, true);
            }
            else
            {
                return QueryData<SystSystem>("pda_pr_get_system", null, false, true, false, true);
            }

        }
        /// <summary>
        /// Replaces one client's row in bi_t_client_info_pda, then runs pda_pr_insert_client_info
        /// for that supcust_no. It returns that procedure's ExecuteNonQuery result and drops the
        /// counts from the delete and the insert.
        /// </summary>
        public int ClientInfoUpload(BitClientInfo_InsertRequest req)
        {
            #region 删除服务器上相同来源的往来单位数据
            // The delete runs first so the upload can be repeated. Sending the same supcust_no
            // twice still ends with a single inserted row for it.
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("delete from  bi_t_client_info_pda where supcust_no=@supcust_no");
            // This one-parameter array is used for the delete and again for the closing procedure
            // call. Both therefore act on the same supcust_no.
            DbPars[] dbSrcPars_2 = new DbPars[1] {
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@supcust_no",Value=(string.IsNullOrWhiteSpace(req.supcust_no)?"":req.supcust_no)}                    };
            // Calls that send SQL text pass true as the first flag, while the procedure calls pass
            // false. Keep that pairing when adding a command.
            ExecuteNonQuery(sqlStr.ToString(), dbSrcPars_2, true, false, true, false);
            #endregion
            // The builder is cleared before it is refilled, so the insert statement is not
            // appended after the delete text.
            sqlStr.Clear();
            sqlStr.Append("insert into bi_t_client_info_pda(supcust_no,region_no,sup_name,link_man,sup_addr,zip,sup_tel,sup_fax,order_man,pifa_priceclass)");
            sqlStr.Append(" values(@supcust_no,@region_no,@sup_name,@link_man,@sup_addr,@zip,@sup_tel,@sup_fax,@order_man,@pifa_priceclass)");

            // Every column is bound as VarChar(50), and a blank value is stored as "". The one
            // exception is pifa_priceclass, which defaults to "0", so a client sent without a
            // price class is saved with "0".
            DbPars[] dbSrcPars_1 = new DbPars[10] {
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@supcust_no",Value=(string.IsNullOrWhiteSpace(req.supcust_no)?"":req.supcust_no)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@region_no",Value=(string.IsNullOrWhiteSpace(req.region_no)?"":req.region_no)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sup_name",Value=(string.IsNullOrWhiteSpace(req.sup_name)?"":req.sup_name)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@link_man",Value=(string.IsNullOrWhiteSpace(req.link_man)?"":req.link_man)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sup_addr",Value=(string.IsNullOrWhiteSpace(req.sup_addr)?"":req.sup_addr)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@zip",Value=(string.IsNullOrWhiteSpace(req.zip)?"":req.zip)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sup_tel",Value=(string.IsNullOrWhiteSpace(req.sup_tel)?"":req.sup_tel)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sup_fax",Value=(string.IsNullOrWhiteSpace(req.sup_fax)?"":req.sup_fax)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@order_man",Value=(string.IsNullOrWhiteSpace(req.order_man)?"":req.order_man)}
                    ,new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@pifa_priceclass",Value=(string.IsNullOrWhiteSpace(req.pifa_priceclass)?"0":req.pifa_priceclass)}};

            // The insert's row count is not kept; only the procedure's result is returned.
            ExecuteNonQuery(sqlStr.ToString(), dbSrcPars_1, true, false, true, false);

            // Runs after the new row is written, so the procedure sees the supcust_no that was
            // just inserted.
            return ExecuteNonQuery("pda_pr_insert_client_info", dbSrcPars_2, false, false, true, false);
        }

        /// <summary>
        /// Stores a receiving note in four steps. It replaces the master row for sheet_no, replaces
        /// the detail rows if the request carries any, then runs pda_pr_insert_receiving_note for
        /// that sheet_no. req.master must not be null, because its sheet_no is read before any
        /// check. Only the procedure's ExecuteNonQuery value is returned.
        /// </summary>
        public int IctReceivingNoteUpload(IctReceivingNoteRequest req)
        {    //删除主表数据
            // Deleting the old master first lets a sheet be uploaded again. For example, sending
            // sheet RN1 twice leaves one master row for RN1.
            DeleteRowByColumn("ic_t_receiving_note_master", "sheet_no", req.master.sheet_no);
            #region 写主表
            StringBuilder sqlStr = new StringBuilder();
            // The column list and the values list must stay in the same order and match the 13
            // parameters below. The embedded \r\n and spaces only lay out the text.
            sqlStr.Append("INSERT INTO [ic_t_receiving_note_master]([sheet_no],[voucher_no],[branch_no],[supcust_no],[oper_id],[oper_date],[order_man],\r\n                    [total_amt],[approve_oper],[approve_date],[approve_flag],[memo],[up_flag])");
            sqlStr.Append("values (@sheet_no,@voucher_no,@branch_no,@supcust_no, @oper_id, @oper_date, @order_man,\r\n                      @total_amt, @approve_oper, @approve_date,@approve_flag, @memo, @up_flag)");

            // Text fields store "" for blank input. Both date fields become null when blank or
            // when the text is "null" in any letter case, so "NULL" is stored as a database null.
            // A non-blank date is bound as a string with DateTime type, and total_amt is passed
            // unchanged.
            DbPars[] dbPars_m = new DbPars[13]
            {
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@sheet_no",Value=(string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@voucher_no",Value=(string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@supcust_no",Value=(string.IsNullOrWhiteSpace(req.master.supcust_no)?"":req.master.supcust_no) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@oper_id",Value=(string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id) },
    new DbPars() { SqlDbType= SqlDbType.DateTime,ParameterName="@oper_date",Value=(string.IsNullOrWhiteSpace(req.master.oper_date) || req.master.oper_date.ToLower()=="null" ?null:req.master.oper_date) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@order_man",Value=(string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man) },
    new DbPars() { SqlDbType= SqlDbType.Decimal,ParameterName="@total_amt",Value=req.master.total_amt },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@approve_oper",Value=(string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper) },
    new DbPars() { SqlDbType= SqlDbType.DateTime,ParameterName="@approve_date",Value=(string.IsNullOrWhiteSpace(req.master.approve_date) || req.master.approve_date.ToLower() == "null" ? null : req.master.approve_date)  },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@approve_flag",Value=(string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@memo",Value=(string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo) },
    new DbPars() { SqlDbType= SqlDbType.VarChar,ParameterName="@up_flag",Value=(string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag) }
            };
            // The master insert comes before any detail check, so a note with no lines still gets
            // its master row.
            ExecuteNonQuery(sqlStr.ToString(), dbPars_m, true, false, true, false);
            #endregion
            #region 写从表数据
            // When detail is null or empty, the detail table is neither deleted from nor written
            // to. Detail rows from an earlier upload of the same sheet therefore stay in place.
            if (req.detail != null && req.detail.Count > 0)
            {
                //删除从表数据
                DeleteRowByColumn("ic_t_receiving_note_detail", "sheet_no", req.master.sheet_no);
                // The detail insert text is built once and reused for every line; only the
                // parameter array changes on each pass.
                sqlStr.Clear();
                sqlStr.Append("INSERT INTO [ic_t_receiving_note_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],[orginal_price],\r\n                                [orginal_qty],[actual_price],[actual_qty],[sub_amt],[old_flowid],[product_date],[flow_id])");
                sqlStr.Append(" values(@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor, @orginal_price, @orginal_qty,\r\n                      @actual_price, @actual_qty, @sub_amt, @old_flowid, @product_date, @flow_id)");
                foreach (var detail in req.detail)
                {
                    // Each line binds its own sheet_no, not the master's. A line whose sheet_no
                    // differs from the master is stored under that other number, which the delete
                    // above did not clear. Numeric fields go in as Decimal straight from the line.
                    // product_date follows the same blank-or-"null" rule as the master dates.
                    DbPars[] dbPars_d = new DbPars[13] {
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=(string.IsNullOrWhiteSpace(detail.sheet_no)?"":detail.sheet_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@item_no",Value=(string.IsNullOrWhiteSpace(detail.item_no)?"":detail.item_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@item_subno",Value=(string.IsNullOrWhiteSpace(detail.item_subno)?"":detail.item_subno) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@unit_no",Value=(string.IsNullOrWhiteSpace(detail.unit_no)?"":detail.unit_no) },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@unit_factor",Value= detail.unit_factor },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@orginal_price",Value=detail.orginal_price },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@orginal_qty",Value=detail.orginal_qty },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@actual_price",Value=detail.actual_price },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@actual_qty",Value=detail.actual_qty },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@sub_amt",Value=detail.sub_amt },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@old_flowid",Value=(string.IsNullOrWhiteSpace(detail.old_flowId)?"":detail.old_flowId) },
                    new DbPars() { SqlDbType= SqlDbType.DateTime ,Size=50,ParameterName="@product_date",Value=(string.IsNullOrWhiteSpace(detail.product_date)||detail.product_date.ToLower()=="null"?null:detail.product_date) },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@flow_id",Value=detail.flow_id }
                };
                    // Runs one command per line. A note with 20 lines issues 20 inserts here,
                    // after the master delete, the master insert and the detail delete.
                    ExecuteNonQuery(sqlStr.ToString(), dbPars_d, true, false, true, false);
                }
            }
            #endregion
            // The closing procedure gets only the master sheet_no, with a blank value mapped to
            // "".
            DbPars[] dbSrcPars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = (string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no) } };
            return ExecuteNonQuery("pda_pr_insert_receiving_note", dbSrcPars, false, false, true, false);
        }

        /// <summary>
        /// Searches stock by select_content within a branch and picks the procedure by product
        /// code, like the other reads. Both values are VarChar(50), and a blank value is mapped to
        /// "".
        /// </summary>
        public List<ItemStockReponse> GetItemStockList(ItemStockRequest req)
        {
            string _select_content = req.select_content;
            string _branch_no = req.branch_no;
            DbPars[] dbSrcPars = new DbPars[2] {
                                new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@select_content",Value=(string.IsNullOrWhiteSpace(_select_content)?"":_select_content) },
                                new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(_branch_no)?"":_branch_no) }};
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return QueryData<ItemStockReponse>("cyravan_pr_get_item_stock", dbSrcPars, false, true, false, true);
            }
            else
            {
                return QueryData<ItemStockReponse>("pda_pr_get_item_stock", dbSrcPars, false, true, false, true);
            }
        }


        /// <summary>
        /// Reads receiving note masters for a branch, filtered by approve_date. The date is bound
        /// as DateTime, and blank text or "null" in any letter case becomes a database null.
        /// </summary>
        public List<IctReceivingNoteMasterOri> GetIctReceivingNoteMasterOriList(IctReceivingNoteMasterOriRequest req)
        {

            DbPars[] dbSrcParameter = new DbPars[2] {
                    new DbPars(){ SqlDbType=SqlDbType.DateTime, ParameterName="@approve_date",Value=(string.IsNullOrWhiteSpace(req.approve_date)|| req.approve_date.ToLower() == "null"?null:req.approve_date) },
                    new DbPars(){ SqlDbType=SqlDbType.VarChar, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};


            return QueryData<IctReceivingNoteMasterOri>("pda_pr_get_receiving_note_master", dbSrcParameter, false, true, false, true);
        }
        /// <summary>
        /// Reads receiving note details with the same two keys, but binds approve_date as
        /// VarChar(50). A blank value becomes "" rather than null, and the text "null" is passed
        /// through unchanged.
        /// </summary>
        public List<IctReceivingNoteDetailOri> GetIctReceivingNoteDetailOriList(IctReceivingNoteDetailOriRequest req)
        {

            DbPars[] dbSrcParameter = new DbPars[2] {
        new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50, ParameterName="@approve_date",Value=(string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date) },
        new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no) }};


            return QueryData<IctReceivingNoteDetailOri>("pda_pr_get_receiving_note_detail", dbSrcParameter, false, true, false, true);
        }

        /// <summary>
        /// Follows the same steps as the receiving note upload, but uses the cancel order tables
        /// and pda_pr_insert_cancel_order. It replaces the master by sheet_no and replaces details
        /// only when lines are present. It then runs the procedure and returns its result;
        /// req.master must not be null.
        /// </summary>
        public int IctCancelOrderUpload(IctCancelOrderRequest req)
        {
            DeleteRowByColumn("ic_t_cancel_order_master", "sheet_no", req.master.sheet_no);
            StringBuilder sqlStr = new StringBuilder();
            // The insert text is split over three Append calls. Together they must list 13 columns
            // and 13 placeholders in matching order.
            sqlStr.Append("INSERT INTO [ic_t_cancel_order_master]([sheet_no],\r\n                                    [voucher_no],[branch_no],[supcust_no],[oper_id],[oper_date],\r\n                                    [order_man],[total_amt],\r\n                                    [approve_oper],[approve_date],[approve_flag],[memo],[up_flag])");
            sqlStr.Append(" values (");
            sqlStr.Append("@sheet_no,@voucher_no,@branch_no,\r\n                      @supcust_no, @oper_id, @oper_date, @order_man,\r\n                      @total_amt, @approve_oper, @approve_date, @approve_flag, @memo, @up_flag)");

            // Every parameter here sets Size 50, including the Decimal and DateTime ones, while
            // the receiving note master sets no Size. Dates follow the blank-or-"null" to null
            // rule.
            DbPars[] dbPars_m = new DbPars[] {
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=(string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@voucher_no",Value=(string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@branch_no",Value=(string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@supcust_no",Value=(string.IsNullOrWhiteSpace(req.master.supcust_no)?"":req.master.supcust_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@oper_id",Value=(string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id) },
                    new DbPars() { SqlDbType= SqlDbType.DateTime,Size=50,ParameterName="@oper_date",Value=(string.IsNullOrWhiteSpace(req.master.oper_date)|| req.master.oper_date.ToLower()=="null"?null:req.master.oper_date) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@order_man",Value=(string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man) },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@total_amt",Value=req.master.total_amt },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@approve_oper",Value=(string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper) },
                    new DbPars() { SqlDbType= SqlDbType.DateTime,Size=50,ParameterName="@approve_date",Value=(string.IsNullOrWhiteSpace(req.master.approve_date)|| req.master.approve_date.ToLower() =="null"?null:req.master.approve_date) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@approve_flag",Value=(string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@memo",Value=(string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@up_flag",Value=(string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag) }
                };
            // The master is written before the detail check, so an order with no lines still gets
            // its master row.
            ExecuteNonQuery(sqlStr.ToString(), dbPars_m, true, false, true, false);


            // With no lines, the existing detail rows for this sheet_no are left as they were.
            if (req.detail != null && req.detail.Count > 0)
            {    //删除明细数据
                DeleteRowByColumn("ic_t_cancel_order_detail", "sheet_no", req.master.sheet_no);
                // The builder is cleared so the detail statement does not follow the master insert
                // text.
                sqlStr.Clear(); //明细
                sqlStr.Append("INSERT INTO [ic_t_cancel_order_detail]([sheet_no],[item_no],\r\n                                [item_subno],[unit_no],[unit_factor],[orginal_price],[orginal_qty],[actual_price],\r\n                                [actual_qty],[sub_amt],[old_flowid],[product_date],[flow_id])");
                sqlStr.Append(" values (");
                sqlStr.Append("@sheet_no,@item_no,@item_subno,\r\n                      @unit_no, @unit_factor, @orginal_price, @orginal_qty,\r\n                      @actual_price, @actual_qty, @sub_amt, @old_flowid, @product_date, @flow_id)");
                foreach (var detail in req.detail)
                {
                    // This line type exposes the old flow field as old_flowid, while the receiving
                    // note line uses old_flowId. Both bind to the same @old_flowid parameter and
                    // column.
                    DbPars[] dbPars = new DbPars[13] {
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=(string.IsNullOrWhiteSpace(detail.sheet_no)?"":detail.sheet_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@item_no",Value=(string.IsNullOrWhiteSpace(detail.item_no)?"":detail.item_no) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar, Size=50, ParameterName="@item_subno",Value=(string.IsNullOrWhiteSpace(detail.item_subno)?"":detail.item_subno) },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@unit_no",Value=(string.IsNullOrWhiteSpace(detail.unit_no)?"":detail.unit_no) },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@unit_factor",Value=detail.unit_factor },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@orginal_price",Value=detail.orginal_price },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@orginal_qty",Value=detail.orginal_qty },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@actual_price",Value=detail.actual_price },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@actual_qty",Value=detail.actual_qty },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@sub_amt",Value=detail.sub_amt },
                    new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@old_flowid",Value=(string.IsNullOrWhiteSpace(detail.old_flowid)?"":detail.old_flowid) },
                    new DbPars() { SqlDbType= SqlDbType.DateTime,Size=50,ParameterName="@product_date",Value=(string.IsNullOrWhiteSpace(detail.product_date) || detail.product_date.ToLower()=="null"?null:detail.product_date) },
                    new DbPars() { SqlDbType= SqlDbType.Decimal,Size=50, ParameterName="@flow_id",Value=detail.flow_id }

                };
                    // Runs one insert per line, reusing the SQL text built before the loop.
                    ExecuteNonQuery(sqlStr.ToString(), dbPars, true, false, true, false); //明细

                }
            }
            // Only the master sheet_no is passed to the closing procedure, with a blank value
            // mapped to "".
            DbPars[] dbSrcPars = new DbPars[1] {
                new DbPars() { SqlDbType= SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=(string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no) }};

            return ExecuteNonQuery("pda_pr_insert_cancel_order", dbSrcPars, false, false, true, false);
        }
    }
}
