/*
 * Writes sales tickets and entrusted-production work-order lines into the current customer's
 * database and hands sheet numbers to stored procedures that confirm tickets. Each insert builds a
 * parameterized INSERT, binds every value as a VarChar parameter, and replaces blank or whitespace
 * input with a per-column default: "0" for most numeric fields, "" for text and null for dates.
 * The product code on _sysLogChannel picks which column set the ticket master and detail inserts
 * use, so the same request can fill different columns per product line. Every insert has an
 * overload taking an IDbTransaction; the plain overloads pass null, and all share the connection
 * string in _currCustConStr.Value.
 */
using Selrolio.Model;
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
    /// <summary>
    /// 销售管理数据接口
    /// </summary>
    public partial class SalesDI : BaseDI
    {
        #region 委托生产管理
        #region 产品
        /// <summary>
        /// 插入产品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetInsertWorkOrderProductTransResp(ProductItem req, IDbTransaction tran)
        {
            // Builds the product-line INSERT for ma_t_WorkOrder_detail_Product; it has no
            // product-code branches, so the column list is fixed.
            StringBuilder sqlStr = new StringBuilder();
            // The column list and the VALUES list must stay in the same order, because SQL pairs
            // them by position, not by name.
            sqlStr.Append(@"INSERT INTO [ma_t_WorkOrder_detail_Product]([SheetNo],[FlowId],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[ActuralQty],[SalePrice],[Memo])
                         VALUES(@SheetNo,@FlowId,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@ActuralQty,@SalePrice,@Memo)");
            // Each parameter name must match a placeholder in the SQL text. Blank numeric fields
            // (FlowId, UnitFactor, ActuralQty, SalePrice) become "0". Blank text fields become "".
            // For example, an ActuralQty of "  " is sent as "0".
            List<DbPars> objDbPars = new List<DbPars>(){
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SheetNo",Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@FlowId",Value = string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemId",Value = string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemSubno",Value = string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitNo",Value = string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitFactor",Value = string.IsNullOrWhiteSpace(req.UnitFactor)?"0":req.UnitFactor },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ActuralQty",Value = string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SalePrice",Value = string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@Memo",Value = string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo }
            };
            // Only filled because ExecuteNonQuery declares an out parameter; this method never
            // reads it.
            object[] outParam = null;
            // Passing tran lets the caller group this row with other inserts in one transaction. A
            // null tran runs it on its own. The method returns the helper's result unchanged.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sqlStr.ToString(), out outParam, objDbPars.ToArray(), CommandType.Text, tran);
        }


        #endregion

        #region 投料
        /// <summary>
        /// 插入委托生产订单投料
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertWorkOrderMaterial(MaterialItem req)
        {
            // Plain overload: runs the transactional version with a null transaction, so the row
            // is written on its own.
            return GetInsertWorkOrderMaterialTransResp(req, null);
        }
        /// <summary>
        /// 插入委托生产订单投料
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetInsertWorkOrderMaterialTransResp(MaterialItem req, IDbTransaction tran)
        {
            // Same shape as the product insert but targets ma_t_WorkOrder_detail_Material.
            StringBuilder sqlStr = new StringBuilder();
            // Column order must match the VALUES placeholders.
            sqlStr.Append(@"INSERT INTO [ma_t_WorkOrder_detail_Material]([SheetNo],[FlowId],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[ActuralQty],[SalePrice],[Memo])
                         VALUES(@SheetNo,@FlowId,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@ActuralQty,@SalePrice,@Memo)");
            // Defaults follow the product insert, except a blank UnitFactor here becomes ""
            // instead of "0".
            List<DbPars> objDbPars = new List<DbPars>(){
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SheetNo",Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@FlowId",Value = string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemId",Value = string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemSubno",Value = string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitNo",Value = string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitFactor",Value = string.IsNullOrWhiteSpace(req.UnitFactor)?"":req.UnitFactor },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ActuralQty",Value = string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SalePrice",Value = string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@Memo",Value = string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo }
            };
            // Required by the helper's out signature and left unused.
            object[] outParam = null;
            // Runs inside tran when the caller passes one. The helper's return value is passed
            // straight back.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sqlStr.ToString(), out outParam, objDbPars.ToArray(), CommandType.Text, tran);
        }
        #endregion
        #endregion

        #region 新开单据写入

        /// <summary>
        /// 插入销售单主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalesTicketMaster(MaTSalesTicketMaster req)
        {
            // Plain overload for the ticket master insert; runs it with a null transaction.
            return GetInsertSalesTicketMasterTransResp(req, null);
        }
        /// <summary>
        /// 单据确认
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertTicketResp> InsertTicket(string sheetNo)
        {
            // The single procedure parameter is named @sheet_no. A blank sheet number is sent as
            // "".
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@sheet_no",Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
            };
            // The procedure receives only the sheet number and returns rows typed as
            // MaPrInsertTicketResp through QueryData.
            return QueryData<MaPrInsertTicketResp>("ma_pr_insert_ticket", pars);
        }
        /// <summary>
        /// 单据确认
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="autoApprove"></param>
        /// <param name="stockFlagItem"></param>
        /// <param name="stockFlagFreash"></param>
        /// <returns></returns>
        public List<MaPrInsertTicketResp> MPYouPiInsertTicket(string sheetNo, string autoApprove, string stockFlagItem = "", string stockFlagFreash = "")
        {
            // The base parameters go to every product code. The procedure here spells the sheet
            // parameter @sheetno, not @sheet_no, and adds the auto-approve flag.
            List<DbPars> pars = new List<DbPars>{
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@sheetno",Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@MPYouPiAutoApprove",Value = string.IsNullOrWhiteSpace(autoApprove)?"":autoApprove },

            };
            // Only product codes "18" and "32" send the two stock-flag parameters. For any other
            // code they are left out, even when the caller passes values for them.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                // The optional arguments default to "", so a caller that omits them still sends ""
                // for codes 18 and 32.
                pars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@StockFlagItem", Value = string.IsNullOrWhiteSpace(stockFlagItem) ? "" : stockFlagItem });
                // Bound the same way as @StockFlagItem; the parameter name is kept exactly as the
                // procedure expects it.
                pars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@StockFlagFreash", Value = string.IsNullOrWhiteSpace(stockFlagFreash) ? "" : stockFlagFreash });
            }
            // Calls a different procedure from InsertTicket and returns its result as
            // MaPrInsertTicketResp rows.
            return QueryData<MaPrInsertTicketResp>("ma_pr_insert_ticket_order_weixin", pars.ToArray());
        }
        /// <summary>
        /// 插入销售单主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetInsertSalesTicketMasterTransResp(MaTSalesTicketMaster req, IDbTransaction tran)
        {
            // Starts from the base 16-column master insert. The product-code checks below may
            // replace this SQL text with a wider column list.
            StringBuilder sqlStr = new StringBuilder();
            // Used as-is when neither product-code check matches.
            sqlStr.Append(@"INSERT INTO [ma_t_sales_ticket_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");
            // Blank OperDate is sent as null rather than "". Blank amounts and Discount become
            // "0". Other blank text fields become "".
            List<DbPars> objDbPars = new List<DbPars>(){
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SheetNo",Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@BranchId",Value = string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@BranchIdDb",Value = string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@VoucherNo",Value = string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@CustNo",Value = string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SupNo",Value = string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OrderType",Value = string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@Discount",Value = string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@RealAmt",Value = string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@PaidAmt",Value = string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OperId",Value = string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId }, 
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OperDate",Value = string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate }, 
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OrderMan",Value = string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@TotalAmt",Value = string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@Memo",Value = string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UpFlag",Value = string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag }, 
            };
            // For product codes that IsYS_ZYAllSerie accepts, SheetBrief is added. Clear() removes
            // the base SQL so only the widened statement runs.
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
            {
                // Needed because Append would otherwise add a second statement after the first.
                sqlStr.Clear();
                // This is the base column list with SheetBrief added at the end.
                sqlStr.Append(@"INSERT INTO [ma_t_sales_ticket_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[SheetBrief])
                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@SheetBrief)");
                // Appended after the base parameters so that @SheetBrief has a value to bind.
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetBrief", Value = string.IsNullOrWhiteSpace(req.SheetBrief) ? "" : req.SheetBrief });
            }
            // The code is wrapped in commas before searching the list so that only whole codes
            // match. For example, "4" becomes ",4," and is found, while "24" becomes ",24," and is
            // not, even though "4" appears inside the list. When this check matches, its SQL
            // replaces any earlier text.
            if (",4,18,32,21,29,19,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Clears whatever SQL text was set before, so this 18-column statement is the one
                // that runs.
                sqlStr.Clear();
                // Adds both SheetBrief and SheetReason to the base column list.
                sqlStr.Append(@"INSERT INTO [ma_t_sales_ticket_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[SheetBrief],[SheetReason])
                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@SheetBrief,@SheetReason)");
                // Adds the @SheetBrief parameter to go with the widened SQL.
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetBrief", Value = string.IsNullOrWhiteSpace(req.SheetBrief) ? "" : req.SheetBrief });
                // A blank SheetReason is stored as "".
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetReason", Value = string.IsNullOrWhiteSpace(req.SheetReason) ? "" : req.SheetReason });
            }
            // Unused out slot required by the helper.
            object[] outParam = null;
            // Runs whichever SQL text was built last, together with the parameters added so far.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sqlStr.ToString(), out outParam, objDbPars.ToArray(), CommandType.Text, tran);
        }
        /// <summary>
        /// 插入销售单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertSalesTicketDetail(MaTSalesTicketDetail req)
        {
            // Plain overload for detail rows; runs the transactional version without a
            // transaction.
            return GetInsertSalesTicketDetailTransResp(req, null);
        }
        /// <summary>
        /// 插入销售单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetInsertSalesTicketDetailTransResp(MaTSalesTicketDetail req, IDbTransaction tran)
        {
            // Builds the base 15-column detail insert. Two disjoint product-code lists below can
            // swap in a wider statement.
            StringBuilder sqlStr = new StringBuilder();
            // FlowId is the first column here, unlike the work-order inserts; the VALUES list
            // follows the same order.
            sqlStr.Append(@" INSERT INTO ma_t_sales_ticket_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo])
                    VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo)");
            // A blank FlowId becomes "0", a blank OldFlowId becomes "", and a blank ProductDate
            // becomes null. Memo is passed exactly as given, without a default.
            List<DbPars> objDbPars = new List<DbPars>(){
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@FlowId",Value = string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SheetNo",Value = string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemId",Value = string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ItemSubno",Value = string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitNo",Value = string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@UnitFactor",Value = string.IsNullOrWhiteSpace(req.UnitFactor)?"0":req.UnitFactor },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OriginalPrice",Value = string.IsNullOrWhiteSpace(req.OriginalPrice)?"0":req.OriginalPrice },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OriginalQty",Value = string.IsNullOrWhiteSpace(req.OriginalQty)?"0":req.OriginalQty },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ActuralPrice",Value = string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":req.ActuralPrice },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ActuralQty",Value = string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SubAmt",Value = string.IsNullOrWhiteSpace(req.SubAmt)?"0":req.SubAmt },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@OldFlowId",Value = string.IsNullOrWhiteSpace(req.OldFlowId)?"":req.OldFlowId },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@ProductDate",Value = string.IsNullOrWhiteSpace(req.ProductDate)?null:req.ProductDate },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@SalePrice",Value = string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice },
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@Memo",Value = req.Memo },
            };

            // This list and the one below share no codes, so at most one branch rewrites the SQL.
            // For example, code "4" takes this branch and code "24" takes the next one.
            if (",29,15,19,21,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Removes the base text so that only the 18-column statement is sent.
                sqlStr.Clear();
                // Adds ValidDate, PfFactor and Pcs after Memo.
                sqlStr.Append(@" INSERT INTO ma_t_sales_ticket_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo],[ValidDate],[PfFactor],[Pcs])
                    VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo,@ValidDate,@PfFactor,@Pcs)");
                // These extra parameters use Size 200 instead of 500. A blank ValidDate is sent as
                // null, like ProductDate.
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@ValidDate", Value = string.IsNullOrWhiteSpace(req.ValidDate) ? null : req.ValidDate });
                // A blank PfFactor becomes "0".
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@PfFactor", Value = string.IsNullOrWhiteSpace(req.PfFactor) ? "0" : req.PfFactor });
                // A blank Pcs becomes "0".
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
            }
            // Codes 24, 27, 18 and 32 add only ValidDate.
            if (",24,27,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Clears the base text before the 16-column version is appended.
                sqlStr.Clear();
                // This is the base column list plus ValidDate.
                sqlStr.Append(@" INSERT INTO ma_t_sales_ticket_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo],[ValidDate])
                    VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo,@ValidDate)");
                // Bound the same way as in the previous branch: Size 200, null when blank.
                objDbPars.Add(new DbPars() { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@ValidDate", Value = string.IsNullOrWhiteSpace(req.ValidDate) ? null : req.ValidDate });
            }
            // Required by the helper's out parameter and otherwise unused.
            object[] outParam = null;
            // Sends the final SQL text and parameters, inside tran when one is given.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sqlStr.ToString(), out outParam, objDbPars.ToArray(), CommandType.Text, tran);
        }
        /// <summary>
        /// 销售单确认
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertTicketOrderResp> InsertTicketOrder(string sheetNo)
        {
            // Same single @sheet_no parameter as InsertTicket, but for the sales-order procedure.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@sheet_no",Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
            };
            // The rows come back typed as MaPrInsertTicketOrderResp instead of
            // MaPrInsertTicketResp.
            return QueryData<MaPrInsertTicketOrderResp>("ma_pr_insert_ticket_order", pars);
        }
        /// <summary>
        /// 销售退货单确认
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertTicketReturnResp> InsertTicketReturn(string sheetNo)
        {
            // A blank sheet number is again sent as "".
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType = System.Data.SqlDbType.VarChar,Size=500, ParameterName="@sheet_no",Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
            };
            // Runs the return-ticket procedure and returns its rows as MaPrInsertTicketReturnResp.
            return QueryData<MaPrInsertTicketReturnResp>("ma_pr_insert_ticket_return", pars);
        }
        #endregion
    }
}
