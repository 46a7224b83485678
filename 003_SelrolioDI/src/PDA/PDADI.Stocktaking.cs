/*
 * Receives uploads from handheld terminals, writes them into master and detail tables, and hands
 * each uploaded sheet to a database routine. It also serves two download queries. The four uploads
 * (label printing, fast stocktaking, stocktaking and sales tickets) follow one order of steps.
 * First the master row for the sheet number is deleted and the new master is inserted. Only when
 * detail lines exist are the detail rows for that sheet deleted and reinserted, one statement per
 * line. Finally a routine is called with just the sheet number, and its result is returned.
 * Incoming text is normalised before binding: blank strings become an empty string, blank numeric
 * text becomes "0", and stocktaking dates that are blank or read "null" become null. The download
 * methods bind request filters and let QueryData map the routine's rows to response lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Model.Sys;
using System.Data;

namespace Selrolio.DI.PDA
{
    public partial class PDADI : BaseDI
    {
        #region 标签打印导入接口
        /// <summary>
        /// 导入基础资料
        /// </summary>
        /// <returns></returns>
        public int IctPrintCodeUpload(IctPrintCodeRequest req)
        {
            //之前的先删除或该成其他标记
            DeleteRowByColumn("ic_t_print_code_master", "sheet_no", req.master.sheet_no);
            // The call above receives the master table, the sheet_no column and the raw request
            // sheet number before anything is inserted. It uses the raw value, while the insert
            // below binds an empty string for a blank number. req.master must be non-null, or the
            // method throws at that first access.
            StringBuilder sb = new StringBuilder();


            //插入master
            sb.Append("insert into ic_t_print_code_master(Sheet_no,branch_no,oper_date,oper_id,memo)");
            // Column Sheet_no and placeholder @sheet_no differ only in case. In this upload the
            // master's oper_date is bound as text, not as a date.
            sb.Append(" values (@sheet_no,@branch_no,@oper_date,@oper_id,@memo)");

            // Every master parameter follows one rule: null, empty or whitespace-only input is
            // bound as an empty string. For example, a memo of "   " is sent as "". @memo is the
            // only parameter in this array without a Size.
            DbPars[] pars = new DbPars[]{
                  new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@branch_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@oper_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@oper_id", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id
                },
                new DbPars(){SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@memo", 
                    Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo
                }
            };

            // Like every inline SQL statement in this class, this call passes true as the third
            // argument. Its affected-row count is not kept.
            ExecuteNonQuery(sb.ToString(), pars, true);

            // When detail is null or empty, all detail work is skipped, including the detail
            // delete. An upload with no lines therefore leaves any detail rows already stored
            // under this sheet number in place, while a new master row is still inserted.
            if (req.detail != null && req.detail.Count > 0)
            {
                // The detail delete runs after the master insert. It keys on the master's sheet
                // number, not on the numbers carried by the individual lines.
                DeleteRowByColumn("ic_t_print_code_detail", "sheet_no", req.master.sheet_no);

                // The builder still holds the master insert text. Without clearing it, the detail
                // statement would be appended to the master statement.
                sb.Clear();
                sb.Append("insert into ic_t_print_code_detail(Sheet_no,item_no,item_subno,print_qty,sale_price)");
                // The statement text is built once and reused for every line; only the parameter
                // array changes on each pass.
                sb.Append(" values (@sheet_no,@item_no,@item_subno,@print_qty,@sale_price)");

                foreach (IctPrintCodeDetailRequest d in req.detail)
                {
                    // A fresh array is created for each line, so no bound value carries over from
                    // the previous line. The sheet number comes from the line itself (d.sheet_no),
                    // and @print_qty is filled from the line's real_qty field.
                    pars = new DbPars[]{
                         new DbPars(){
                            // Text fields default to an empty string. Blank numeric text for
                            // quantity and price is sent as the string "0" with a Decimal type: a
                            // line with real_qty "" and sale_price " " binds "0" and "0".
                            // Non-blank text is passed through as given.
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@sheet_no", 
                            Value=string.IsNullOrWhiteSpace(d.sheet_no)?"":d.sheet_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@item_no", 
                            Value=string.IsNullOrWhiteSpace(d.item_no)?"":d.item_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@item_subno", 
                            Value=string.IsNullOrWhiteSpace(d.item_subno)?"":d.item_subno
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            Size=50,
                            ParameterName = "@print_qty", 
                            Value=string.IsNullOrWhiteSpace(d.real_qty)?"0":d.real_qty
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            Size=50,
                            ParameterName = "@sale_price", 
                            Value=string.IsNullOrWhiteSpace(d.sale_price)?"0":d.sale_price
                        }
                    };

                    // One insert runs per line, so a sheet with 30 lines makes 30 separate
                    // ExecuteNonQuery calls before the final routine call. Each line's result is
                    // not checked.
                    ExecuteNonQuery(sb.ToString(), pars, true);
                }
            }

            // The routine receives only the sheet number, so that key is its only link to the rows
            // just written.
            pars = new DbPars[]{
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                }
            };

            // Unlike the inline inserts, this call passes a routine name and omits the third
            // argument. Its integer result is what the method returns; the insert counts above are
            // discarded.
            return ExecuteNonQuery("pda_pr_insert_print_code", pars);
        }
        #endregion

        #region 专柜特价信息下载
        /// <summary>
        /// 专柜特价信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<ItemvipSpecPriceResponse> GetItemvipSpecPriceList(ItemvipSpecPriceRequest req)
        {
            // Each of the three filters becomes an empty string when blank. A request with no
            // vip_no still sends @vip_no as "", and the routine decides how an empty filter is
            // treated.
            DbPars[] pars = new DbPars[]{
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@select_content", 
                    Value=string.IsNullOrWhiteSpace(req.select_content)?"":req.select_content
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@branch_no", 
                    Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@vip_no", 
                    Value=string.IsNullOrWhiteSpace(req.vip_no)?"":req.vip_no
                }
            };

            // QueryData runs the named routine with the bound filters and returns its rows as
            // ItemvipSpecPriceResponse objects.
            return QueryData<ItemvipSpecPriceResponse>("pda_pr_get_itemvip_spec_price", pars);
        }
        #endregion

        #region 终端信息下载
        /// <summary>
        /// 终端信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<PdaInfoResponse> GetPdaInfoList(PdaInfoRequest req)
        {
            // The request argument is not read. The routine is called with no parameters, so every
            // caller gets the same list whatever it sends.
            return QueryData<PdaInfoResponse>("pda_pr_get_pda_info");
        }
        /// <summary>
        /// 终端信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<PdaInfoResponse> GetPdaInfoList2(PdaInfoRequest2 req)
        {
            // Uses the same routine as GetPdaInfoList but binds @row_version. A blank row_version
            // is sent as an empty string, so even then this call still carries one parameter,
            // unlike the parameterless variant.
            DbPars[] pars = new DbPars[]{
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@row_version", 
                    Value=string.IsNullOrWhiteSpace(req.row_version)?"":req.row_version
                }
            };

            // Both terminal-info methods read the same routine into PdaInfoResponse, so a change
            // to that routine's columns affects both.
            return QueryData<PdaInfoResponse>("pda_pr_get_pda_info", pars);
        }
        #endregion

        #region 快速盘点导入接口
        /// <summary>
        /// 快速盘点
        /// </summary>
        /// <returns></returns>
        public int IctFastStocktakingUpload(IctFastStocktakingRequest req)
        {
            //之前的先删除或该成其他标记
            DeleteRowByColumn("ic_t_fast_stocktaking_master", "sheet_no", req.master.sheet_no);
            // Same order of steps as the label upload: delete the master for the raw sheet number,
            // insert the new master, handle the lines, then call the routine. No parameter in this
            // master array sets Size, unlike the label and stocktaking uploads.
            StringBuilder sb = new StringBuilder();

            //插入master
            sb.Append("insert into ic_t_fast_stocktaking_master(Sheet_no,branch_no,oper_id,oper_date,approve_oper,approve_date,approve_flag,memo,up_flag)");
            // The nine placeholders match the nine columns one to one and in the same order.
            // Adding a column means adding both a placeholder here and a parameter below.
            sb.Append(" values(@sheet_no,@branch_no,@oper_id,@oper_date,@approve_oper,@approve_date,@approve_flag,@memo,@up_flag)");

            DbPars[] pars = new DbPars[]{
                  new DbPars(){
                    // Text fields fall back to an empty string when blank. The two DateTime fields
                    // instead fall back to null when blank or when the text reads "null" in any
                    // letter case, so "NULL", "Null" and "" all give null. Because ||
                    // short-circuits, ToLower is reached only for non-blank text and never runs on
                    // a null string.
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@branch_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@oper_id", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.DateTime,
                    ParameterName = "@oper_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_date) || req.master.oper_date.ToLower()=="null" ?null :req.master.oper_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@approve_oper", 
                    Value=string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.DateTime,
                    ParameterName = "@approve_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.approve_date) || req.master.approve_date.ToLower()=="null" ?null :req.master.approve_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@approve_flag", 
                    Value=string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@memo", 
                    Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@up_flag", 
                    Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag
                }
            };
            // The master insert runs even when the request has no lines.
            ExecuteNonQuery(sb.ToString(), pars, true);

            // As in the label upload, a missing or empty line list leaves the detail rows already
            // stored for this sheet untouched.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Detail rows are cleared only after the master is written, and only when
                // replacement lines exist.
                DeleteRowByColumn("ic_t_fast_stocktaking_detail", "sheet_no", req.master.sheet_no);

                // Reset so the detail statement does not inherit the master insert text.
                sb.Clear();
                // flow_id, unit_factor and real_qty are bound as received with a Decimal type and
                // no blank check. Only the text fields get an empty-string default.
                sb.Append("insert into ic_t_fast_stocktaking_detail(Sheet_no,flow_id,item_no,item_subno,unit_no,unit_factor,check_date,real_qty,memo)");
                sb.Append(" values (@sheet_no,@flow_id,@item_no,@item_subno,@unit_no,@unit_factor,@check_date,@real_qty,@memo)");

                // One parameterised insert runs per line, using the shared statement text.
                foreach (IctFastStocktakingDetailRequest d in req.detail)
                {
                    // check_date follows the same null rule as the master dates, so a line sent
                    // with check_date "null" is bound as null. The sheet number is taken from each
                    // line, not from the master.
                    pars = new DbPars[]{
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@sheet_no", 
                            Value=string.IsNullOrWhiteSpace(d.sheet_no)?"":d.sheet_no
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@flow_id", 
                            Value=d.flow_id
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@item_no", 
                            Value=string.IsNullOrWhiteSpace(d.item_no)?"":d.item_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@item_subno", 
                            Value=string.IsNullOrWhiteSpace(d.item_subno)?"":d.item_subno
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@unit_no", 
                            Value=string.IsNullOrWhiteSpace(d.unit_no)?"":d.unit_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@unit_factor", 
                            Value=d.unit_factor
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.DateTime,
                            ParameterName = "@check_date", 
                            Value=string.IsNullOrWhiteSpace(d.check_date)||d.check_date.ToLower()=="null" ?null :d.check_date
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@real_qty", 
                            Value=d.real_qty
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@memo", 
                            Value=string.IsNullOrWhiteSpace(d.memo)?"":d.memo
                        }
                    };

                    // The result of each line insert is not checked.
                    ExecuteNonQuery(sb.ToString(), pars, true);
                }
            }
            // This routine parameter sets Size 50, although no master or detail parameter in this
            // method does.
            pars = new DbPars[]{
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                }
            };

            // Returns the fast-stocktaking routine's result, not the number of rows inserted
            // above.
            return ExecuteNonQuery("pda_pr_insert_fast_stocktaking", pars);
        }
        #endregion
        #region 盘点导入接口
        /// <summary>
        /// 导入盘点数据
        /// </summary>
        /// <returns></returns>
        public int IctStocktakingUpload(IctStocktakingRequest req)
        {
            //之前的先删除或该成其他标记
            DeleteRowByColumn("ic_t_stocktaking_master", "sheet_no", req.master.sheet_no);
            // Same order of steps as the fast variant. The header adds check_no and dept_no, and
            // each line adds a recheck flag.
            StringBuilder sb = new StringBuilder();

            //插入master
            sb.Append("insert into ic_t_stocktaking_master(Sheet_no,check_no,branch_no,dept_no,oper_id,oper_date,approve_oper,approve_date,memo,up_flag)");
            // The placeholder is written @Sheet_no with a capital S, and the parameter below uses
            // the same spelling.
            sb.Append(" values (@Sheet_no,@check_no,@branch_no,@dept_no,@oper_id,@oper_date,@approve_oper,@approve_date,@memo,@up_flag)");

            // Every master parameter carries Size 50, including the two DateTime ones. oper_date
            // and approve_date become null when blank or when they read "null" in any case.
            DbPars[] pars = new DbPars[]{
                  new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@Sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@check_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.check_no)?"":req.master.check_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@branch_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@dept_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.dept_no)?"":req.master.dept_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@oper_id", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.DateTime,
                    Size=50,
                    ParameterName = "@oper_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_date)||req.master.oper_date.ToLower()=="null" ?null :req.master.oper_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@approve_oper", 
                    Value=string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.DateTime,
                    Size=50,
                    ParameterName = "@approve_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.approve_date)||req.master.approve_date.ToLower()=="null"? null :req.master.approve_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@memo", 
                    Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@up_flag", 
                    Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag
                }
            };

            // Order matters: master first, then lines, then the routine call with the sheet
            // number.
            ExecuteNonQuery(sb.ToString(), pars, true);

            // When detail is null or has no entries, neither the detail delete nor the inserts
            // run, and the method goes straight to the routine call.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Keys on the master's sheet number, while each inserted line binds its own
                // d.sheet_no.
                DeleteRowByColumn("ic_t_stocktaking_detail", "sheet_no", req.master.sheet_no);

                // Reset so the detail insert text is not appended to the master statement.
                sb.Clear();
                // Column order differs from the fast variant: flow_id comes last here, and the
                // Is_Recheck column is fed from the line's IsRecheck property.
                sb.Append("insert into ic_t_stocktaking_detail(Sheet_no,item_no,item_subno,unit_no,unit_factor,check_date,real_qty,Is_Recheck,flow_id)");
                sb.Append(" values (@Sheet_no,@item_no,@item_subno,@unit_no,@unit_factor,@check_date,@real_qty,@Is_Recheck,@flow_id)");

                foreach (IctStocktakingDetailRequest d in req.detail)
                {
                    // Is_Recheck is bound as text with an empty-string default. unit_factor,
                    // real_qty and flow_id are bound as Decimal without any blank check, and
                    // check_date becomes null when blank or "null".
                    pars = new DbPars[]{
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@Sheet_no", 
                            Value=string.IsNullOrWhiteSpace(d.sheet_no)?"":d.sheet_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@item_no", 
                            Value=string.IsNullOrWhiteSpace(d.item_no)?"":d.item_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@item_subno", 
                            Value=string.IsNullOrWhiteSpace(d.item_subno)?"":d.item_subno
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@unit_no", 
                            Value=string.IsNullOrWhiteSpace(d.unit_no)?"":d.unit_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            Size=50,
                            ParameterName = "@unit_factor", 
                            Value=d.unit_factor
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.DateTime,
                            Size=50,
                            ParameterName = "@check_date", 
                            Value=string.IsNullOrWhiteSpace(d.check_date) || d.check_date.ToLower()=="null"? null:d.check_date
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            Size=50,
                            ParameterName = "@real_qty", 
                            Value=d.real_qty
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            Size=50,
                            ParameterName = "@Is_Recheck", 
                            Value=string.IsNullOrWhiteSpace(d.IsRecheck)?"":d.IsRecheck
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            Size=50,
                            ParameterName = "@flow_id", 
                            Value=d.flow_id
                        }
                    };

                    // Runs once per line with the shared statement text; the result is not kept.
                    ExecuteNonQuery(sb.ToString(), pars, true);
                }
            }

            // Only the sheet number is passed to the routine, as an empty string when blank.
            pars = new DbPars[]{
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                }
            };

            // The routine's integer result is the method's return value.
            return ExecuteNonQuery("pda_pr_insert_stocktaking", pars);
        }
        #endregion

        #region  销售小票接口
        /// <summary>
        /// 导入销售小票
        /// </summary>
        /// <returns></returns>
        public int SmtSalesTicketUpload(SmtSalesTicketRequest req)
        {
            //之前的先删除或该成其他标记
            DeleteRowByColumn("sm_t_sales_ticket_master", "sheet_no", req.master.sheet_no);
            // Same delete, insert, lines, routine sequence as the other uploads, except that the
            // final routine is chosen by product code.
            StringBuilder sb = new StringBuilder();

            //插入master
            sb.Append("INSERT INTO [sm_t_sales_ticket_master]([sheet_no],[voucher_no],[branch_no],[cust_no],[discount],[real_amt],[total_amt],[paid_amt],[oper_id],[oper_date],[sale_man],[up_flag],[memo])");
            // oper_date is bound as VarChar here, so a blank date goes in as an empty string
            // rather than null, unlike in the stocktaking uploads.
            sb.Append(" values (@sheet_no,@voucher_no,@branch_no,@cust_no,@discount,@real_amt,@total_amt,@paid_amt,@oper_id,@oper_date,@sale_man,@up_flag,@memo)");

            // The four amount fields (discount, real_amt, total_amt and paid_amt) are passed
            // through as received with a Decimal type. Every text field defaults to an empty
            // string.
            DbPars[] pars = new DbPars[]{
                  new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@voucher_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@branch_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@cust_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.cust_no)?"":req.master.cust_no
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.Decimal,
                    ParameterName = "@discount", 
                    Value=req.master.discount
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.Decimal,
                    ParameterName = "@real_amt", 
                    Value=req.master.real_amt
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.Decimal,
                    ParameterName = "@total_amt", 
                    Value=req.master.total_amt
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.Decimal,
                    ParameterName = "@paid_amt", 
                    Value=req.master.paid_amt
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@oper_id", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id
                },
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@oper_date", 
                    Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@sale_man", 
                    Value=string.IsNullOrWhiteSpace(req.master.sale_man)?"":req.master.sale_man
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@up_flag", 
                    Value=string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag
                },
                 new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    ParameterName = "@memo", 
                    Value=string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo
                }
            };

            // The master insert runs whether or not the ticket has lines.
            ExecuteNonQuery(sb.ToString(), pars, true);

            // A ticket with no lines skips the detail delete and inserts, leaving any stored lines
            // for this sheet number as they were.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Runs after the master insert and only when replacement lines exist.
                DeleteRowByColumn("sm_t_sales_ticket_detail", "sheet_no", req.master.sheet_no);

                sb.Clear();
                // The verbatim strings carry a line break and indentation into the SQL text. These
                // only add whitespace between names and do not change the statement.
                sb.Append(@"INSERT INTO [sm_t_sales_ticket_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],[original_price],
                                    [original_qty],[actual_price],[actual_qty],[sub_amt],[old_flowid],[flow_id],[presentcount])");
                sb.Append(@" values (@sheet_no,@item_no,@item_subno,@unit_no,@unit_factor,@original_price,@original_qty,
                      @actual_price,@actual_qty,@sub_amt,@old_flowid,@flow_id,@presentcount)");

                // One insert runs per ticket line, with a fresh parameter array each time.
                foreach (SmtSalesTicketDetailRequest d in req.detail)
                {
                    // old_flowId and flow_id arrive as text. A blank old_flowId is sent as "0"
                    // with an Int type, and a blank flow_id as "0" with a Decimal type, so a line
                    // with no flow id binds 0. The other numeric fields are passed as received.
                    pars = new DbPars[]{
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@sheet_no", 
                            Value=string.IsNullOrWhiteSpace(d.sheet_no)?"":d.sheet_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@item_no", 
                            Value=string.IsNullOrWhiteSpace(d.item_no)?"":d.item_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@item_subno", 
                            Value=string.IsNullOrWhiteSpace(d.item_subno)?"":d.item_subno
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.VarChar,
                            ParameterName = "@unit_no", 
                            Value=string.IsNullOrWhiteSpace(d.unit_no)?"":d.unit_no
                        },
                         new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@unit_factor", 
                            Value=d.unit_factor
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@original_price", 
                            Value=d.original_price
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@original_qty", 
                            Value=d.original_qty
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@actual_price", 
                            Value=d.actual_price
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@actual_qty", 
                            Value=d.actual_qty
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@sub_amt", 
                            Value=d.sub_amt
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Int,
                            ParameterName = "@old_flowid", 
                            Value=string.IsNullOrWhiteSpace(d.old_flowId)?"0":d.old_flowId
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@flow_id", 
                            Value=string.IsNullOrWhiteSpace(d.flow_id)?"0":d.flow_id
                        },
                        new DbPars(){
                            SqlDbType = System.Data.SqlDbType.Decimal,
                            ParameterName = "@presentcount", 
                            Value=d.presentcount
                        }
                    };

                    // The result of each line insert is not checked.
                    ExecuteNonQuery(sb.ToString(), pars, true);
                }
            }

            // The same single sheet-number parameter serves whichever routine is chosen below.
            pars = new DbPars[]{
                new DbPars(){
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size=50,
                    ParameterName = "@sheet_no", 
                    Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no
                }
            };

            // The product code held in _sysLogChannel decides the routine. When
            // ProductCodeType.IsWXAllSerie accepts it, the cyravan routine is called; otherwise
            // the pda routine is. Either routine's result is returned.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return ExecuteNonQuery("cyravan_pr_insert_ticket", pars);
            }
            else
            {
                return ExecuteNonQuery("pda_pr_insert_ticket", pars);
            }
        }
        #endregion
    }
}
