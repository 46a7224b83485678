/*
 * Reads and writes delivery receiving records and delivery-return receiving records through the
 * query helpers inherited from BaseDI. Read and approval methods pass a stored procedure name.
 * Read methods use QueryData and map the returned rows to response types; approval methods use
 * ExecuteNonQuery. Insert methods build fixed parameterized INSERT text for the master and detail
 * tables and send it through ExecuteNonQuery. Every value is sent as a VarChar of size 500, and
 * blank inputs are replaced by fixed defaults. The detail inserts and the approvals read
 * _sysLogChannel.productCode to choose a column set or a helper flag; no other state is kept
 * between calls.
 */
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        /// <summary>
        /// Passes a begin date, end date and operator to ma_pr_get_delivery_return_orilist and
        /// returns one MaPrGetDeliveryReturnOrilistResp per row. The dates travel as plain strings,
        /// so their format and the filtering are decided entirely by the procedure.
        /// </summary>
        public List<MaPrGetDeliveryReturnOrilistResp> GetDeliveryReturnOriList(string BeginDate, string EndDate, string OperId)
        {
            // A null, empty or whitespace-only argument becomes "" rather than null, so all three
            // parameters are always sent. For example, BeginDate = "   " arrives at the procedure
            // as "".
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@begin_date", Value = string.IsNullOrWhiteSpace(BeginDate) ? "" : BeginDate },
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@end_date", Value = string.IsNullOrWhiteSpace(EndDate) ? "" : EndDate},
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(OperId) ? "" : OperId }
            };
            // The first argument is a procedure name, not SQL text. Every procedure-backed read in
            // this file passes the same flag pattern: false, true, false, false.
            return QueryData<MaPrGetDeliveryReturnOrilistResp>("ma_pr_get_delivery_return_orilist", dbPars, false, true, false, false);
        }

        public List<MaPrGetDeliveryReturnReceivingInfoResp> GetDeliveryReturnReceivingInfo(string SheetNo)
        {
            // Only one parameter is sent; its name @sheet_no must match the procedure's declared
            // parameter.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(SheetNo) ? "" : SheetNo }
            };
            // The rows are mapped to MaPrGetDeliveryReturnReceivingInfoResp; an empty result gives
            // whatever QueryData returns for no rows.
            return QueryData<MaPrGetDeliveryReturnReceivingInfoResp>("ma_pr_get_delivery_return_receiving_info", dbPars, false, true, false, false);
        }

        /// <summary>
        /// Works like GetDeliveryReturnOriList, but calls a different procedure and adds a branch
        /// filter as a fourth parameter.
        /// </summary>
        public List<MaPrGetDeliveryReturnReceivingListResp> GetDeliveryReturnReceivingList(string BeginDate, string EndDate, string OperId, string branchNo)
        {
            // The parameter names mix styles (@begin_date, @OperId, @BranchNo) and must match the
            // procedure exactly. A blank branchNo is sent as "".
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@begin_date", Value = string.IsNullOrWhiteSpace(BeginDate) ? "" : BeginDate },
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@end_date", Value = string.IsNullOrWhiteSpace(EndDate) ? "" : EndDate},
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(OperId) ? "" : OperId },
                 new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = string.IsNullOrWhiteSpace(branchNo) ? "" : branchNo }
            };
            // Uses the same read flag pattern as the other procedure-backed queries in this file.
            return QueryData<MaPrGetDeliveryReturnReceivingListResp>("ma_pr_get_delivery_return_receiving_list", dbPars, false, true, false, false);
        }

        /// <summary>
        /// 新增验收单中时插入明细数据
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertDeliveryReceivingResp> InsertDeliveryReceiving(string sheetNo)
        {
            // Calls ma_pr_insert_delivery_receiving through QueryData rather than ExecuteNonQuery.
            // Any rows the procedure selects therefore come back as the result list, alongside
            // whatever it writes.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
            };
            // The only input is the sheet number; a blank one is sent as "".
            return QueryData<MaPrInsertDeliveryReceivingResp>("ma_pr_insert_delivery_receiving", dbPars, false, true, false, false);
        }
        /// <summary>
        /// 插入配送验收单主表数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertDeliveryReceivingMaster(MaTDeliveryReceivingMasterReq req)
        {
            // The builder holds only fixed SQL; no request value is concatenated into it, and all
            // values travel as parameters.
            StringBuilder sBuilder = new StringBuilder();
            // The column list and the VALUES list each name 16 entries in the same order. Adding a
            // column needs a column name, a placeholder and a DbPars entry with the same
            // placeholder name.
            sBuilder.Append(@"INSERT INTO ma_t_delivery_receiving_master([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");

            // Blank handling is per field: text fields become "", amount fields (Discount,
            // RealAmt, PaidAmt, TotalAmt) become "0", and OperDate becomes null. So a request with
            // RealAmt = "" sends "0", and OperDate = " " sends null. If req itself is null,
            // reading req.SheetNo throws a NullReferenceException before anything is executed.
            DbPars[] dbPars = new DbPars[]{
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Sheetno", Value = string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchId) ? "" : req.BranchId },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@BranchIdDb", Value = string.IsNullOrWhiteSpace(req.BranchIdDb) ? "" : req.BranchIdDb },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@VoucherNo", Value = string.IsNullOrWhiteSpace(req.VoucherNo) ? "" : req.VoucherNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CustNo", Value = string.IsNullOrWhiteSpace(req.CustNo) ? "" : req.CustNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SupNo", Value = string.IsNullOrWhiteSpace(req.SupNo) ? "" : req.SupNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OrderType", Value = string.IsNullOrWhiteSpace(req.OrderType) ? "" : req.OrderType },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Discount", Value = string.IsNullOrWhiteSpace(req.Discount) ? "0" : req.Discount },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@RealAmt", Value = string.IsNullOrWhiteSpace(req.RealAmt) ? "0" : req.RealAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@PaidAmt", Value = string.IsNullOrWhiteSpace(req.PaidAmt) ? "0" : req.PaidAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(req.OperId) ? "" : req.OperId },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperDate", Value = string.IsNullOrWhiteSpace(req.OperDate) ? null : req.OperDate },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OrderMan", Value = string.IsNullOrWhiteSpace(req.OrderMan) ? "" : req.OrderMan },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@TotalAmt", Value = string.IsNullOrWhiteSpace(req.TotalAmt) ? "0" : req.TotalAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UpFlag", Value = string.IsNullOrWhiteSpace(req.UpFlag) ? "" : req.UpFlag }
                  };
            // Runs the text statement with flags true, false, true, false, the pattern shared by
            // all four INSERT methods here. The int from ExecuteNonQuery is returned to the caller
            // unchanged.
            return ExecuteNonQuery(sBuilder.ToString(), dbPars, true, false, true, false);

        }


        /// <summary>
        /// 插入配送验收单明细单数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertDeliveryReceivingDetail(MaTDeliveryReceivingDetailReq req)
        {
            // The builder first holds the 13-column statement, which is used unless the product
            // code check below replaces it.
            StringBuilder sBuilder = new StringBuilder();
            // These 13 placeholders correspond one-for-one to the first 13 entries of the
            // parameter list that follows.
            sBuilder.Append(@"INSERT INTO ma_t_delivery_receiving_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate)");

            // A List is used instead of an array because the product code branch may append two
            // more parameters before execution. FlowId, UnitFactor, prices, quantities and SubAmt
            // default to "0", OldFlowId to "", and ProductDate to null.
            List<DbPars> dbParss = new List<DbPars>
            {
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@FlowId", Value = string.IsNullOrWhiteSpace(req.FlowId) ? "0" : req.FlowId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ItemSubno", Value = string.IsNullOrWhiteSpace(req.ItemSubno) ? "" : req.ItemSubno },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UnitNo", Value = string.IsNullOrWhiteSpace(req.UnitNo) ? "" : req.UnitNo },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UnitFactor", Value = string.IsNullOrWhiteSpace(req.UnitFactor) ? "0" : req.UnitFactor },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OriginalPrice", Value = string.IsNullOrWhiteSpace(req.OriginalPrice) ? "0" : req.OriginalPrice },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OriginalQty", Value = string.IsNullOrWhiteSpace(req.OriginalQty) ? "0" : req.OriginalQty },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ActuralPrice", Value = string.IsNullOrWhiteSpace(req.ActuralPrice) ? "0" : req.ActuralPrice },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ActuralQty", Value = string.IsNullOrWhiteSpace(req.ActuralQty) ? "0" : req.ActuralQty },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SubAmt", Value = string.IsNullOrWhiteSpace(req.SubAmt) ? "0" : req.SubAmt },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OldFlowId", Value = string.IsNullOrWhiteSpace(req.OldFlowId) ? "" : req.OldFlowId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ProductDate", Value = string.IsNullOrWhiteSpace(req.ProductDate) ? null : req.ProductDate }
            };
            // Wrapping the code in commas forces a whole-entry match. Code "18" becomes ",18," and
            // is found. Code "1" becomes ",1," and is not found, although a plain Contains("1")
            // would have matched inside "18". A null productCode gives ",," and is not found.
            if (",4,18,32,21,29,19,".Contains("," + _sysLogChannel.productCode + ",")) {   
                // Clear is needed because Append alone would leave two INSERT statements in the
                // builder and insert the row twice or fail.
                sBuilder.Clear();
                // The extended statement keeps the first 13 columns in the same order, so the
                // parameters already in the list still line up, and adds Pcs and PsSpec at the
                // end.
                sBuilder.Append(@"INSERT INTO ma_t_delivery_receiving_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[Pcs],[PsSpec])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@Pcs,@PsSpec)");
          
                // @Pcs is appended only inside this branch, so the extra placeholders and the
                // extra parameters always appear together. A blank Pcs is sent as "0".
                dbParss.Add(new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
                // A blank PsSpec is also sent as "0", not "", unlike the text fields above.
                dbParss.Add(new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@PsSpec", Value = string.IsNullOrWhiteSpace(req.PsSpec) ? "0" : req.PsSpec });
              
            }

            // ToArray turns the list, with 13 or 15 entries depending on the branch, into the
            // array form ExecuteNonQuery takes.
            return ExecuteNonQuery(sBuilder.ToString(), dbParss.ToArray(), true, false, true, false);

        }

        /// <summary>
        /// 新增验收单中时插入明细数据
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertDeliveryReturnReceivingResp> InsertDeliveryReturnReceiving(string sheetNo)
        {
            // Mirrors InsertDeliveryReceiving for the return side: the sheet number goes to
            // ma_pr_insert_delivery_return_receiving, and whatever rows it selects are returned.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
            };
            // Uses the same read flag pattern as the other QueryData calls, even though the
            // procedure name suggests it also writes.
            return QueryData<MaPrInsertDeliveryReturnReceivingResp>("ma_pr_insert_delivery_return_receiving", dbPars, false, true, false, false);
        }
        /// <summary>
        /// 插入配送退货验收单主表数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertDeliveryReturnReceivingMaster(MaTDeliveryReturnReceivingMasterReq req)
        {
            // Follows InsertDeliveryReceivingMaster step for step, but writes to the return master
            // table.
            StringBuilder sBuilder = new StringBuilder();
            // Same 16 columns in the same order as the receiving master; only the bracketed table
            // name differs.
            sBuilder.Append(@"INSERT INTO [ma_t_delivery_return_receiving_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");

            // The defaults are identical to the receiving master: "" for text, "0" for amounts,
            // null for OperDate.
            DbPars[] dbPars = new DbPars[]{
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Sheetno", Value = string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchId) ? "" : req.BranchId },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@BranchIdDb", Value = string.IsNullOrWhiteSpace(req.BranchIdDb) ? "" : req.BranchIdDb },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@VoucherNo", Value = string.IsNullOrWhiteSpace(req.VoucherNo) ? "" : req.VoucherNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CustNo", Value = string.IsNullOrWhiteSpace(req.CustNo) ? "" : req.CustNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SupNo", Value = string.IsNullOrWhiteSpace(req.SupNo) ? "" : req.SupNo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OrderType", Value = string.IsNullOrWhiteSpace(req.OrderType) ? "" : req.OrderType },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Discount", Value = string.IsNullOrWhiteSpace(req.Discount) ? "0" : req.Discount },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@RealAmt", Value = string.IsNullOrWhiteSpace(req.RealAmt) ? "0" : req.RealAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@PaidAmt", Value = string.IsNullOrWhiteSpace(req.PaidAmt) ? "0" : req.PaidAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(req.OperId) ? "" : req.OperId },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperDate", Value = string.IsNullOrWhiteSpace(req.OperDate) ? null : req.OperDate },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OrderMan", Value = string.IsNullOrWhiteSpace(req.OrderMan) ? "" : req.OrderMan },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@TotalAmt", Value = string.IsNullOrWhiteSpace(req.TotalAmt) ? "0" : req.TotalAmt },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo },
                 new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UpFlag", Value = string.IsNullOrWhiteSpace(req.UpFlag) ? "" : req.UpFlag }
                  };
            // Uses the same execution flags as the other INSERT statements; the result is passed
            // back unchanged.
            return ExecuteNonQuery(sBuilder.ToString(), dbPars, true, false, true, false);

        }


        /// <summary>
        /// 插入配送退货验收单明细单数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertDeliveryReturnReceivingDetail(MaTDeliveryReturnReceivingDetailReq req)
        {
            // Unlike the receiving detail, both variants of this statement carry SalePrice.
            StringBuilder sBuilder = new StringBuilder();

            // The base statement has 14 columns, and SalePrice is the fourteenth. Its position
            // must match the fourteenth parameter in the list.
            sBuilder.Append(@"INSERT INTO [ma_t_delivery_return_receiving_detail] ([FlowId],[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice])
                            VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice)");

            // SalePrice is the last base entry and defaults to "0". Pcs and PsSpec, if added,
            // follow it, matching the extended column order.
            List<DbPars> dbParss= new List<DbPars> {
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@FlowId", Value = string.IsNullOrWhiteSpace(req.FlowId) ? "0" : req.FlowId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ItemSubno", Value = string.IsNullOrWhiteSpace(req.ItemSubno) ? "" : req.ItemSubno },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UnitNo", Value = string.IsNullOrWhiteSpace(req.UnitNo) ? "" : req.UnitNo },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@UnitFactor", Value = string.IsNullOrWhiteSpace(req.UnitFactor) ? "0" : req.UnitFactor },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OriginalPrice", Value = string.IsNullOrWhiteSpace(req.OriginalPrice) ? "0" : req.OriginalPrice },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OriginalQty", Value = string.IsNullOrWhiteSpace(req.OriginalQty) ? "0" : req.OriginalQty },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ActuralPrice", Value = string.IsNullOrWhiteSpace(req.ActuralPrice) ? "0" : req.ActuralPrice },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ActuralQty", Value = string.IsNullOrWhiteSpace(req.ActuralQty) ? "0" : req.ActuralQty },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SubAmt", Value = string.IsNullOrWhiteSpace(req.SubAmt) ? "0" : req.SubAmt },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OldFlowId", Value = string.IsNullOrWhiteSpace(req.OldFlowId) ? "" : req.OldFlowId },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@ProductDate", Value = string.IsNullOrWhiteSpace(req.ProductDate) ? null : req.ProductDate },
                new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SalePrice", Value = string.IsNullOrWhiteSpace(req.SalePrice) ? "0" : req.SalePrice }};
            // Uses the same code list as the receiving detail insert. The list is written out
            // separately in both methods, so a change to one does not affect the other.
            if (",4,18,32,21,29,19,".Contains("," + _sysLogChannel.productCode + ",")) {
                // Discards the base statement so that only the 16-column version is executed.
                sBuilder.Clear();
                // Repeats all 14 base columns, including SalePrice, before Pcs and PsSpec, so the
                // existing 14 parameters still line up.
                sBuilder.Append(@"INSERT INTO [ma_t_delivery_return_receiving_detail] ([FlowId],[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Pcs],[PsSpec])
                            VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Pcs,@PsSpec)");
             
                // Appended after @SalePrice; a blank Pcs is sent as "0".
                dbParss.Add(new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
                // A blank PsSpec is sent as "0".
                dbParss.Add(new DbPars {SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@PsSpec", Value = string.IsNullOrWhiteSpace(req.PsSpec) ? "0" : req.PsSpec });

            }

           // Sends 14 or 16 parameters, depending on which statement is in the builder.
           return  ExecuteNonQuery(sBuilder.ToString(), dbParss.ToArray(), true, false, true, false);

        }

        /// <summary>
        /// Calls ma_pr_approve_delivery with the operator and sheet number. Only the second flag
        /// passed to ExecuteNonQuery changes with the product code.
        /// </summary>
        public int ApproveDelivery(string operId, string sheetNo)
        {
            // Blank operId or sheetNo are sent as "", so the procedure still runs and decides what
            // an empty sheet means.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId },
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
            };
            // Both conditions must hold. Code "10" always takes the second call below, even if
            // IsYS_ZYAllSerie accepts it; any other code takes this branch only when
            // IsYS_ZYAllSerie returns true.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "10") {
                // This branch passes true as the second flag.
                return ExecuteNonQuery("ma_pr_approve_delivery", dbPars, false, true, true, false);
            }
            // The fallback passes false as the second flag; the procedure name and parameters are
            // identical to the branch above.
            return ExecuteNonQuery("ma_pr_approve_delivery", dbPars, false, false, true, false);
        }

        /// <summary>
        /// Same shape as ApproveDelivery, but it calls the return receiving approval procedure.
        /// </summary>
        public int ApproveDeliveryReturnReceiving(string operId, string sheetNo)
        {
            // The parameter names @OperId and @SheetNo are the same as in the other approval
            // methods.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId },
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
            };
            // Uses the same product code test as ApproveDelivery, including the explicit exclusion
            // of "10".
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "10")
            {
                // Product codes that pass the test get true as the second flag.
                return ExecuteNonQuery("ma_pr_approve_delivery_return_receiving", dbPars, false, true, true, false);
            }
            // Every other code, including "10" and null, gets false.
            return ExecuteNonQuery("ma_pr_approve_delivery_return_receiving", dbPars, false, false, true, false);
        }

        /// <summary>
        /// Same shape again, this time for receiving approval through
        /// ma_pr_approve_delivery_receiving.
        /// </summary>
        public int ApproveDeliveryReceiving(string operId, string sheetNo)
        {
            // A blank sheetNo is sent as "" rather than rejected here.
            DbPars[] dbPars = new DbPars[]{
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId },
                new DbPars { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(sheetNo) ? "" : sheetNo }
            };
            // The test is written out a third time; changing the product code rule means editing
            // all three approval methods.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "10")
            {
                // This branch passes true as the second flag.
                return ExecuteNonQuery("ma_pr_approve_delivery_receiving", dbPars, false, true, true, false);
            }
            // The fallback passes false as the second flag; nothing else about the call changes.
            return ExecuteNonQuery("ma_pr_approve_delivery_receiving", dbPars, false, false, true, false);
        }
    }
}
