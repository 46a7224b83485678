/*
 * Writes point-of-sale sales records to the database: a sale header row, a backup header row that
 * also carries order fields, item detail rows and their backup, and payment rows. Each insert
 * method first builds a default parameterized INSERT and its parameters, then, depending on
 * _sysLogChannel.productCode, clears the SQL text for a wider column list and appends the matching
 * parameters, so each SQL branch and its parameter branch must stay in step. Most optional strings
 * are sent as an empty string rather than null. InsertPayssDetail may split one payment into two
 * rows, and every insert goes through ExecuteNonQuery with the same flag arguments.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Lib.Helper;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI: BaseDI
    {
        # region
        /// <summary>
        /// 保存销售单据主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalessMaster(MaTSalessMasterReq req)
        {
            // Default statement with eleven columns, used unchanged for any product code not
            // matched by the two blocks below.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [ma_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno])");
            sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno)");

            // Parameter names must match the placeholders in whichever statement is finally
            // chosen. Blank or whitespace strings become "" so those columns never get null,
            // except oper_date, where a blank value or the literal text "null" is sent as null.
            // SaleAmt is passed as it is.
            var dbParsList = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.BranchNo)?"":req.BranchNo },
                new DbPars{ SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_amt", Value = req.SaleAmt },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(req.VipNo)? "" : req.VipNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cashier_no", Value =string.IsNullOrWhiteSpace(req.CashierNo)?"": req.CashierNo },
                new DbPars { SqlDbType = SqlDbType.DateTime, ParameterName = "@oper_date", Value = string.IsNullOrWhiteSpace(req.OperDate)|| req.OperDate=="null"?null:req.OperDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cash_no", Value =string.IsNullOrWhiteSpace(req.CashNo)?"": req.CashNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@up_flag", Value =string.IsNullOrWhiteSpace(req.UpFlag)?"": req.UpFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@memo", Value =string.IsNullOrWhiteSpace(req.Memo)?"": req.Memo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sale_way", Value =string.IsNullOrWhiteSpace(req.SaleWay)?"": req.SaleWay },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@source_sheetno", Value =string.IsNullOrWhiteSpace(req.SourceSheetNo)?"":req.SourceSheetNo }
                };


            // Codes 18 and 32 widen the statement with member_id and vip_jf; their parameters are
            // appended by the membership block further down, not here.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                // Clear is needed because Append alone would leave the default statement in the
                // buffer and join the new one onto it.
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[member_id],[vip_jf])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@member_id,@vip_jf)");
            }
            // Codes 2, 27 and 24 add six columns: member_id, vip_jf, oper_num, item_sprice,
            // create_time and open_id. This set does not overlap with 18 and 32, so at most one of
            // the two replacements applies.
            if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27" || _sysLogChannel.productCode == "24")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[member_id],[vip_jf],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@member_id,@vip_jf,@oper_num,@item_sprice,@create_time,@open_id)");
            }


            // Wrapping both the list and the code in commas gives an exact match on a whole item.
            // For example, code "7" becomes ",7,", which is not found, although "7" alone would
            // match inside "27". An empty code becomes ",," and matches nothing. The codes listed
            // here are all five codes that chose a statement with member_id and vip_jf above.
            if (",2,27,24,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // userId feeds the member_id column, and NewJf is passed as a decimal to vip_jf.
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@member_id", Value = string.IsNullOrWhiteSpace(req.userId) ? "" : req.userId });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.Decimal, ParameterName = "@vip_jf", Value = req.NewJf });
            }
            // Same three codes as the six-column statement, so its four remaining placeholders get
            // their values here.
            if (",2,27,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@oper_num", Value = string.IsNullOrWhiteSpace(req.oper_num) ? "" : req.oper_num });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_sprice", Value = string.IsNullOrWhiteSpace(req.item_sprice) ? "" : req.item_sprice });
                // create_time is not read raw; it is passed through
                // DateTimeHelper.ConvertDateTimeDefaultNow first, and the result is sent with a
                // VarChar type.
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@create_time", Value = DateTimeHelper.ConvertDateTimeDefaultNow(req.create_time) });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@open_id", Value = string.IsNullOrWhiteSpace(req.open_id) ? "" : req.open_id });
            }
            // The row count or other integer from ExecuteNonQuery is returned to the caller
            // unchanged. Every insert in this class passes the same four flags.
            return this.ExecuteNonQuery(sb.ToString(), dbParsList.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 保存销售单据主表备份
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalessMasterBak(MaTSalessMasterReq req, string xqOrderNo, string xqOrderType)
        {
            // Backup header insert. It has the eleven main-table columns plus two more:
            // xqOrderType is stored in xq_ordertype and xqOrderNo in xq_branch_login_number.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [ma_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[xq_ordertype],[xq_branch_login_number])");
            sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@xq_ordertype,@xq_branch_login_number)");

            var dbParsList = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.BranchNo)?"":req.BranchNo },
                new DbPars{ SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_amt", Value = req.SaleAmt },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(req.VipNo)? "" : req.VipNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cashier_no", Value = string.IsNullOrWhiteSpace(req.CashierNo)?"": req.CashierNo },
                new DbPars { SqlDbType = SqlDbType.DateTime, ParameterName = "@oper_date", Value = string.IsNullOrWhiteSpace(req.OperDate) || req.OperDate=="null"?null:req.OperDate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cash_no", Value = string.IsNullOrWhiteSpace(req.CashNo)?"": req.CashNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@up_flag", Value =string.IsNullOrWhiteSpace(req.UpFlag)?"": req.UpFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@memo", Value = string.IsNullOrWhiteSpace(req.Memo)?"": req.Memo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sale_way", Value =string.IsNullOrWhiteSpace(req.SaleWay)?"": req.SaleWay },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@source_sheetno", Value =string.IsNullOrWhiteSpace(req.SourceSheetNo)?"":req.SourceSheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@xq_ordertype", Value = string.IsNullOrWhiteSpace(xqOrderType)?"" : xqOrderType },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@xq_branch_login_number", Value = string.IsNullOrWhiteSpace(xqOrderNo)?"" : xqOrderNo }
            };

            // Codes 18 and 32 add member_id and vip_jf, in the same way as the main table.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[xq_ordertype],[xq_branch_login_number],[member_id],[vip_jf])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@xq_ordertype,@xq_branch_login_number,@member_id,@vip_jf)");
            }

            // Codes 2 and 27 get both optional groups, six extra columns in all. Unlike the main
            // table, code 24 is not included here.
            if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[xq_ordertype],[xq_branch_login_number],[member_id],[vip_jf],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@xq_ordertype,@xq_branch_login_number,@member_id,@vip_jf,@oper_num,@item_sprice,@create_time,@open_id)");
            }

            // Code 24 adds only oper_num, item_sprice, create_time and open_id, without member_id
            // or vip_jf, so it is left out of the membership parameter list below.
            if (_sysLogChannel.productCode == "24")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[xq_ordertype],[xq_branch_login_number],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@xq_ordertype,@xq_branch_login_number,@oper_num,@item_sprice,@create_time,@open_id)");
            }
            // Membership parameters are added for codes 2, 27, 18 and 32, or whenever XddBranchNo
            // is set. The second case is needed because the XddBranchNo statement further down
            // always includes member_id and vip_jf, whatever the product code.
            if (",2,27,18,32,".Contains("," + _sysLogChannel.productCode + ",") || !string.IsNullOrEmpty(req.XddBranchNo))
            {
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@member_id", Value = string.IsNullOrWhiteSpace(req.userId) ? "" : req.userId });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.Decimal, ParameterName = "@vip_jf", Value = req.NewJf });
            }
            // The four order parameters follow the same rule: they are added for codes 2, 27 and
            // 24, or whenever XddBranchNo is set, to cover the XddBranchNo statement.
            if (",2,27,24,".Contains("," + _sysLogChannel.productCode + ",") || !string.IsNullOrEmpty(req.XddBranchNo))
            {
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@oper_num", Value = string.IsNullOrWhiteSpace(req.oper_num) ? "" : req.oper_num });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_sprice", Value = string.IsNullOrWhiteSpace(req.item_sprice) ? "" : req.item_sprice });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@create_time", Value = DateTimeHelper.ConvertDateTimeDefaultNow(req.create_time) });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@open_id", Value = string.IsNullOrWhiteSpace(req.open_id) ? "" : req.open_id });
            }

            // This block runs last and so replaces whichever statement was chosen above. Its
            // twenty columns are the thirteen defaults plus both optional groups and XddBranchNo.
            // For example, with code "9" and XddBranchNo "B1": 13 base parameters + 2 + 4 + 1 =
            // 20, one for each placeholder.
            if (!string.IsNullOrEmpty(req.XddBranchNo))
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[xq_ordertype],[xq_branch_login_number],[member_id],[vip_jf],[oper_num],[item_sprice],[create_time],[open_id],[XddBranchNo])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@xq_ordertype,@xq_branch_login_number,@member_id,@vip_jf,@oper_num,@item_sprice,@create_time,@open_id,@XddBranchNo)");
                // A whitespace-only XddBranchNo such as " " passes the IsNullOrEmpty test above
                // but is stored here as "".
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@XddBranchNo", Value = string.IsNullOrWhiteSpace(req.XddBranchNo) ? "" : req.XddBranchNo });

            }
            return ExecuteNonQuery(sb.ToString(), dbParsList.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 保存销售单据明细表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalessDetail(MaTSalessDetailReq req)
        {
            // Default detail insert with thirteen columns, one per item line of a sale.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [ma_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,cler_no)");
            sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price,@sale_price,@sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@cler_no)");

            // spec_flowid defaults to "0" rather than "", and cler_no is passed through as given,
            // null included. Prices, quantity, amount and deduct rate are decimals taken as they
            // are.
            var dbParsList = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(req.ItemNo)?"":req.ItemNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@source_price", Value = req.SourcePrice },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_price", Value = req.SalePrice },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_qty", Value = req.SaleQty },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_amt", Value = req.SaleAmt },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@deduct_rate", Value = req.DeductRate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@spec_flag", Value = string.IsNullOrWhiteSpace(req.SpecFlag)?"":req.SpecFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@spec_flowid", Value = string.IsNullOrWhiteSpace(req.SpecFlowId) ? "0" : req.SpecFlowId },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@res_item", Value = string.IsNullOrWhiteSpace(req.ResItem)?"":req.ResItem },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_clsno", Value = string.IsNullOrWhiteSpace(req.ItemClsno)?"":req.ItemClsno },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cler_no", Value = req.ClerNo == null?null:req.ClerNo },

            };
            
            // Codes 2, 27, 18 and 32 add gift_amt, filled from couponDeductionMoneyDouble. Code
            // 24, which widens the header insert, does not widen the detail insert.
            if (",2,27,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,cler_no,gift_amt)");
                sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price,@sale_price,@sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@cler_no,@gift_amt)");
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.Decimal, Size = 255, ParameterName = "@gift_amt", Value = req.couponDeductionMoneyDouble });
            }
            
            // Returns the ExecuteNonQuery result, as the header inserts do.
            return ExecuteNonQuery(sb.ToString(), dbParsList.ToArray(), true, false, true, false);
        }
        /// <summary>
        /// 保存销售单据明细表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalessDetailbak(MaTSalessDetailReq req)
        {
            // Backup detail insert with the same thirteen columns as the default detail statement.
            // It does not depend on the product code, so a fixed array is used instead of a list
            // that could grow.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [ma_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,cler_no )");
            sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price,@sale_price,@sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@cler_no)");

            DbPars[] dbPars = new DbPars[]
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(req.ItemNo)?"":req.ItemNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@source_price", Value = req.SourcePrice },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_price", Value = req.SalePrice },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_qty", Value = req.SaleQty },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sale_amt", Value = req.SaleAmt },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@deduct_rate", Value = req.DeductRate },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@spec_flag", Value = string.IsNullOrWhiteSpace(req.SpecFlag)?"":req.SpecFlag },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@spec_flowid", Value = string.IsNullOrWhiteSpace(req.SpecFlowId) ? "0" : req.SpecFlowId },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@res_item", Value = string.IsNullOrWhiteSpace(req.ResItem)?"":req.ResItem },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_clsno", Value = string.IsNullOrWhiteSpace(req.ItemClsno)?"":req.ItemClsno },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@cler_no", Value = req.ClerNo == null?null:req.ClerNo },
            };

            // Uses the same flag arguments as the other inserts.
            return ExecuteNonQuery(sb.ToString(), dbPars, true, false, true, false);
        }

        /// <summary>
        /// 保存销售单收款流水表
        /// </summary>
        /// <param name="req"></param>
        public void InsertPayssDetail(MaTPayssDetailReq req)
        {
            // For codes that ProductCodeType.IsWXAllSerie accepts, pay way "D" is rewritten to
            // "E". This changes the caller's request object, and the change carries into both rows
            // if the payment is split below.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) && req.PayWay == "D")
            {
                req.PayWay = "E";
            }

            // When the platform and shop discounts add up to more than zero, one payment becomes
            // two rows. For example, UserAmount 80, PlatformDiscountAmount 15 and
            // ShopDiscountAmount 5 give a row of 80 with free_flag "0" and a row of 20 with
            // free_flag "1". req.PayAmt itself is not used on this path. Otherwise the request is
            // inserted as it is, with its own PayAmt and FreeFlag.
            if ((req.PlatformDiscountAmount + req.ShopDiscountAmount) > 0)
            {
                //免积分内层
                var m1 = new MaTPayssDetailReq()
                {
                    SheetNo = req?.SheetNo,
                    PayWay = req?.PayWay,
                    PayAmt = req?.UserAmount ?? 0,
                    vip_no = req?.vip_no,
                    CoinNo = req?.CoinNo,
                    SellWay = req?.SellWay,
                    TradeNo = req?.TradeNo,
                    FreeFlag = "0",
                    DeductJf = req.DeductJf
                };
                // The first row carries what the user actually paid (UserAmount), with free_flag
                // "0".
                InsertPay(m1);

                //免积分外层   免积分 + 优惠
                var m2 = new MaTPayssDetailReq()
                {
                    SheetNo = req?.SheetNo,
                    PayWay = req?.PayWay,
                    PayAmt = (req?.PlatformDiscountAmount ?? 0) + (req?.ShopDiscountAmount ?? 0),
                    vip_no = req?.vip_no,
                    CoinNo = req?.CoinNo,
                    SellWay = req?.SellWay,
                    TradeNo = req?.TradeNo,
                    FreeFlag = "1",
                    DeductJf = req.DeductJf
                };
                // Both rows are written through InsertPay, so the product-code column rules there
                // apply to each one. Their return values are discarded because this method returns
                // nothing.
                InsertPay(m2);
            }
            else
            {
                // No positive discount, so the request is written as a single row.
                InsertPay(req);
            }
        }

        /// <summary>
        /// 保存销售单收款流水表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPay(MaTPayssDetailReq req)
        {
            // Default payment insert with seven columns, used for codes that match neither block
            // below.
            var sb = new StringBuilder();
            sb.Append("INSERT INTO [ma_t_payss_detail]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag])");
            sb.Append("values(@sheet_no,@pay_way,@pay_amt,@coin_no,@sell_way,@trade_no,@free_flag)");

            // pay_amt is sent as a decimal. A blank free_flag becomes "", so a request that never
            // set it is stored with an empty flag.
            var dbParsList = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@pay_way", Value =string.IsNullOrWhiteSpace(req.PayWay)?"": req.PayWay },
                new DbPars { SqlDbType = SqlDbType.Decimal, Size = 255, ParameterName = "@pay_amt", Value = req.PayAmt },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@coin_no", Value = string.IsNullOrWhiteSpace(req.CoinNo)?"":req.CoinNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sell_way", Value =string.IsNullOrWhiteSpace(req.SellWay)?"": req.SellWay },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@trade_no", Value =string.IsNullOrWhiteSpace(req.TradeNo)?"": req.TradeNo },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@free_flag", Value =string.IsNullOrWhiteSpace(req.FreeFlag)?"":req.FreeFlag }
            };

            // Codes 2, 27, 18 and 32 add other1, filled from DeductJf, and the member's vip_no.
            if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27" || _sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_payss_detail]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag],[other1],[vip_no])");
                sb.Append("values(@sheet_no,@pay_way,@pay_amt,@coin_no,@sell_way,@trade_no,@free_flag,@other1,@vip_no)");
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@other1", Value = string.IsNullOrWhiteSpace(req.DeductJf) ? "" : req.DeductJf });
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(req.vip_no) ? "" : req.vip_no });
            }
            // Codes accepted by ProductCodeType.IsZYAllSerie, and code "9", add only other1, also
            // filled from DeductJf. Because this block runs after the one above, its statement is
            // the one used if a code matches both.
            if (ProductCodeType.IsZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                sb.Clear();
                sb.Append("INSERT INTO [ma_t_payss_detail]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag],[other1])");
                sb.Append("values(@sheet_no,@pay_way,@pay_amt,@coin_no,@sell_way,@trade_no,@free_flag,@other1)");
                dbParsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@other1", Value = string.IsNullOrWhiteSpace(req.DeductJf) ? "" : req.DeductJf });
            }


            // Returns the ExecuteNonQuery result, which InsertPayssDetail does not pass on to its
            // caller.
            return ExecuteNonQuery(sb.ToString(), dbParsList.ToArray(), true, false, true, false);
        }
        # endregion
    }
}
