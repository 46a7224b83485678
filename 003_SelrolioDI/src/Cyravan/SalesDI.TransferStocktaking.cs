/*
 * Stores and reads stock-transfer and stocktaking records in the current customer database.
 * Transfer-out sheets are written as one master row and then detail rows through parameterised
 * INSERT statements. Transfer-in and transfer-out sheets are approved by stored procedures keyed
 * on operator and sheet number. Stocktaking data is read and seeded through stored procedures, its
 * master row goes in by INSERT, and its detail rows go in by bulk copy. Most blank text inputs
 * become an empty string, "0" or null before reaching the database, and several statements change
 * shape with the channel's product code.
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
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertTransferOutMaster(MaTTransferOutMasterReq req)
        {
            StringBuilder sbsql = new StringBuilder();
            // Column list and VALUES placeholders must stay paired name for name, because each
            // placeholder below is bound by name and not by position.
            sbsql.Append($@" INSERT INTO  [ma_t_transfer_out_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[TransNo])
                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@TransNo)");

            // Every value is sent as VarChar of size 500, including the amounts and the discount.
            // A blank amount becomes "0", so the numeric columns get zero instead of an empty
            // string. A blank OperDate becomes null instead, because an empty string is not a
            // usable date.
            DbPars[] dbPars ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"": req.SheetNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@BranchId",Value= string.IsNullOrWhiteSpace(req.BranchId) ?"": req.BranchId  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@BranchIdDb",Value= string.IsNullOrWhiteSpace(req.BranchIdDb)?"": req.BranchIdDb  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@VoucherNo",Value= string.IsNullOrWhiteSpace(req.VoucherNo)?"":  req.VoucherNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@CustNo",Value= string.IsNullOrWhiteSpace(req.CustNo)?"": req.CustNo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"": req.SupNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OrderType",Value= string.IsNullOrWhiteSpace(req.OrderType)?"": req.OrderType },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Discount",Value= string.IsNullOrWhiteSpace(req.Discount)?"0": req.Discount },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@RealAmt",Value = string.IsNullOrWhiteSpace(req.RealAmt)?"0": req.RealAmt },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@PaidAmt", Value= string.IsNullOrWhiteSpace(req.PaidAmt)?"0": req.PaidAmt},
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperId", Value=string.IsNullOrWhiteSpace(req.OperId)?"": req.OperId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperDate", Value= string.IsNullOrWhiteSpace(req.OperDate) ?null: req.OperDate },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OrderMan", Value= string.IsNullOrWhiteSpace(req.OrderMan)?"": req.OrderMan  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@TotalAmt", Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":  req.TotalAmt },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Memo", Value=string.IsNullOrWhiteSpace(req.Memo)?"": req.Memo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@UpFlag", Value= string.IsNullOrWhiteSpace(req.UpFlag)?"": req.UpFlag  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@TransNo", Value= string.IsNullOrWhiteSpace(req.TransNo)?"": req.TransNo  }
                                    };
            // The string is passed together with the parameter array, and the approval methods
            // below pass procedure names to the same helper.
            return this.ExecuteNonQuery(sbsql.ToString(), dbPars, true);
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertTransferOutDetail(MaTTransferOutDetailReq req)
        {
            StringBuilder sbsql = new StringBuilder();
            // This 14-column statement is used as is only when the product code matches none of
            // the three lists tested below; each match replaces it with a wider one.
            sbsql.Append(@"INSERT INTO ma_t_transfer_out_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice)");
            // A list instead of an array so the product-code branches can append their extra
            // parameters. OriginalQty is bound from the request's OldQty property, not from a
            // property named after the column.
            var lstDbPars = new List<DbPars>
                        {
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0": req.FlowId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"": req.SheetNo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId)?"" : req.ItemId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@ItemSubno",Value=string.IsNullOrWhiteSpace(req.ItemSubno)?"": req.ItemSubno  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@UnitNo",Value=string.IsNullOrWhiteSpace(req.UnitNo)?"" : req.UnitNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@UnitFactor",Value=string.IsNullOrWhiteSpace(req.UnitFactor)?"0" :req.UnitFactor },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OriginalPrice",Value=string.IsNullOrWhiteSpace(req.OriginalPrice)?"0": req.OriginalPrice },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OriginalQty", Value=string.IsNullOrWhiteSpace(req.OldQty)?"0": req.OldQty}, //原始数量
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@ActuralPrice", Value= string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":  req.ActuralPrice},
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@ActuralQty", Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0" : req.ActuralQty},
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SubAmt", Value= string.IsNullOrWhiteSpace(req.SubAmt)?"0": req.SubAmt},
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OldFlowId", Value= string.IsNullOrWhiteSpace(req.OldFlowId)?"" : req.OldFlowId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@ProductDate", Value=string.IsNullOrWhiteSpace(req.ProductDate)?null : req.ProductDate },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SalePrice",Value=string.IsNullOrWhiteSpace(req.SalePrice)?"0": req.SalePrice  },

                           };
            //有大小包配置的  多加三个字段
            if (
                ((",4,21,29,19,15,").Contains("," + _sysLogChannel.productCode + ",")))
            {
                // Reached when the product code is one of 4, 21, 29, 19 or 15. The list and the
                // code are both wrapped in commas so only a whole code matches: code "2" becomes
                // ",2,", which is not found in ",4,21,29,19,15,". The base text is dropped and
                // replaced by one with three extra columns.
                sbsql.Clear();
                sbsql.Append(@"INSERT INTO ma_t_transfer_out_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Pcs],[PsSpec],[OldPcs])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Pcs,@PsSpec,@OldPcs)");

                // Pcs, PsSpec and OldPcs all fall back to "0" when blank, matching how the other
                // numeric fields are treated.
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PsSpec", Value = string.IsNullOrWhiteSpace(req.PsSpec) ? "0" : req.PsSpec });
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OldPcs", Value = string.IsNullOrWhiteSpace(req.OldPcs) ? "0" : req.OldPcs });
            }
            // The three code lists share no value, so at most one branch rewrites the statement,
            // and the parameter list never receives the same name twice. Codes 27 and 2 add only
            // the Memo column.
            if (((",27,2,").Contains("," + _sysLogChannel.productCode + ",")))
            {
                sbsql.Clear();
                sbsql.Append(@"INSERT INTO ma_t_transfer_out_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo)");

                // Memo is sized 5000, unlike the 500 used for every other parameter in this file,
                // so longer remarks are not cut to 500 characters by the parameter.
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 5000, ParameterName = "@Memo", Value = string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo });
            }
            if (((",18,32,").Contains("," + _sysLogChannel.productCode + ",")))
            {
                // Codes 18 and 32 get both extensions at once: the three package columns and Memo,
                // 18 columns in all.
                sbsql.Clear();
                sbsql.Append(@"INSERT INTO ma_t_transfer_out_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Pcs],[PsSpec],[OldPcs],[Memo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Pcs,@PsSpec,@OldPcs,@Memo)");

                // Same defaults as the 4/21/29/19/15 branch, repeated here because that branch did
                // not run for these codes.
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = string.IsNullOrWhiteSpace(req.Pcs) ? "0" : req.Pcs });
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PsSpec", Value = string.IsNullOrWhiteSpace(req.PsSpec) ? "0" : req.PsSpec });
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OldPcs", Value = string.IsNullOrWhiteSpace(req.OldPcs) ? "0" : req.OldPcs });
                lstDbPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 5000, ParameterName = "@Memo", Value = string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo });
            }
            // Whichever statement text survived the branches is sent with the accumulated
            // parameters, so each added column must have its parameter added in the same branch.
            return this.ExecuteNonQuery(sbsql.ToString(), lstDbPars.ToArray(), true);
        }

        /// <summary>
        /// 调入单主表审核
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        public int ApproveTransferin(string operId, string sheetNo)
        {

            // Blank operator or sheet numbers are sent as empty strings, so this method never
            // rejects them; what happens next is up to the procedure.
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(operId)?"": operId  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"": sheetNo }

                                    };
            // Codes accepted by IsYS_ZYSerie, or code "9", take the four-argument call with an
            // extra true. All other codes use the three-argument form. The procedure and the
            // parameters are the same in both cases.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                return ExecuteNonQuery("ma_pr_approve_transferin", paras, false, true);
            }
            else
            {
                return ExecuteNonQuery("ma_pr_approve_transferin", paras, false);
            }
            
        }
        /// <summary>
        /// 调出单主表审核
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        public int ApproveTransferout(string operId, string sheetNo)
        {
            DbPars[] paras ={
                           new DbPars() { SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(operId)?"": operId  },
                           new DbPars() { SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"": sheetNo }

                                    };
            // Same product-code split as ApproveTransferin, applied to the transfer-out approval
            // procedure.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                return ExecuteNonQuery("ma_pr_approve_transferout", paras, false, true);
            }
            else {
                return ExecuteNonQuery("ma_pr_approve_transferout", paras, false);
            }
            
        }
        /// <summary>
        /// 盘点单新建
        /// </summary>
        /// <param name="OperId">操作员ID</param>
        /// <param name="CheckNo">盘点单号</param>
        /// <returns></returns>
        public List<MaPrGetCheckInitResp> GetCheckInit(string OperId, string CheckNo)
        {
            // Parameter names must match the procedure's own, which is why @OperId and @check_no
            // differ in style within one call.
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperId", Value=string.IsNullOrWhiteSpace(OperId)?"": OperId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@check_no", Value=string.IsNullOrWhiteSpace(CheckNo)?"":CheckNo},
                                    };
            // QueryData maps the procedure's result rows onto a list of MaPrGetCheckInitResp.
            return this.QueryData<MaPrGetCheckInitResp>("ma_pr_get_check_init", paras);

        }

        /// <summary>
        /// 获取盘点单明细
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetStocktakingInfoResp> GetStocktakingInfo(string sheetNo)
        {
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
                                    };
            // Standard stocktaking detail, read by sheet number; GetFaststocktakingInfo does the
            // same against the fast-stocktaking procedure.
            return this.QueryData<MaPrGetStocktakingInfoResp>("ma_pr_get_stocktaking_info", paras);
        }

        /// <summary>
        /// 获取盘点单明细
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetFaststocktakingInfoResp> GetFaststocktakingInfo(string sheetNo)
        {
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },
                                    };
            // Same single @sheet_no parameter as GetStocktakingInfo, but a different procedure and
            // a different row type.
            return this.QueryData<MaPrGetFaststocktakingInfoResp>("ma_pr_get_faststocktaking_info", paras);
        }

        /// <summary>
        /// 浏览单号，回填盘点单数据
        /// </summary>
        public List<MaPrInsertStocktakingResp> InsertStocktaking(string sheetNo)
        {
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },

                                    };
            // Despite returning rows, this call passes false, true, true to QueryData, unlike the
            // plain read methods above; InsertFastStocktaking uses the same arguments.
            return this.QueryData<MaPrInsertStocktakingResp>("ma_pr_insert_stocktaking", paras, false, true,true);
        }

        /// <summary>
        /// 插入单值
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertStocktakingMaster(MaTStocktakingMasterReq req)
        {
            // TradeDate is normalised on the caller's request object itself, so the caller sees
            // the changed value after this method returns.
            if (string.IsNullOrWhiteSpace(req.TradeDate))
            {
                req.TradeDate = null;
            }
            else if (req.TradeDate.Length == 19)
            {
                // A 19-character value in the form yyyy-MM-dd HH:mm:ss gains ".999" and becomes 23
                // characters, pointing at the last millisecond of that second. Values of any other
                // length pass through unchanged.
                req.TradeDate = req.TradeDate + ".999";
            }

            var sbSql = new StringBuilder();
            sbSql.Append($@"INSERT INTO ma_t_stocktaking_master([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[YpSheetNo],[TradeDate])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@YpSheetNo,@TradeDate)");
            // Unlike the other fields, TradeDate is bound directly because it was normalised
            // above: null when blank, otherwise the possibly extended text.
            List<DbPars> lstDbPars = new List<DbPars>
                        {
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"": req.SheetNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@BranchId",Value= string.IsNullOrWhiteSpace(req.BranchId) ?"": req.BranchId  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@BranchIdDb",Value= string.IsNullOrWhiteSpace(req.BranchIdDb)?"": req.BranchIdDb  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@VoucherNo",Value= string.IsNullOrWhiteSpace(req.VoucherNo)?"":  req.VoucherNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@CustNo",Value= string.IsNullOrWhiteSpace(req.CustNo)?"": req.CustNo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"": req.SupNo },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OrderType",Value= string.IsNullOrWhiteSpace(req.OrderType)?"": req.OrderType },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Discount",Value= string.IsNullOrWhiteSpace(req.Discount)?"0": req.Discount },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@RealAmt",Value = string.IsNullOrWhiteSpace(req.RealAmt)?"0": req.RealAmt },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@PaidAmt", Value= string.IsNullOrWhiteSpace(req.PaidAmt)?"0": req.PaidAmt},
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperId", Value=string.IsNullOrWhiteSpace(req.OperId)?"": req.OperId },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OperDate", Value= string.IsNullOrWhiteSpace(req.OperDate) ?null: req.OperDate },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@OrderMan", Value= string.IsNullOrWhiteSpace(req.OrderMan)?"": req.OrderMan  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@TotalAmt", Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":  req.TotalAmt },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@Memo", Value=string.IsNullOrWhiteSpace(req.Memo)?"": req.Memo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@UpFlag", Value= string.IsNullOrWhiteSpace(req.UpFlag)?"": req.UpFlag  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@YpSheetNo", Value= string.IsNullOrWhiteSpace(req.YpSheetNo)?"": req.YpSheetNo  },
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@TradeDate", Value= req.TradeDate  },
                                    };
            // Master and detail go in by separate calls with nothing here tying them into one
            // transaction, so a caller that needs both must handle a detail failure after the
            // master insert.
            return this.ExecuteNonQuery(sbSql.ToString(), lstDbPars.ToArray(), true);
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public void InsertStocktakingDetail(List<MaTStocktakingDetailReq> req)
        {
            // Only null is replaced here, not whitespace, so an empty or blank string goes to the
            // table as is. Only these eight properties get defaults, and every item in the list is
            // modified in place. A null list throws on ForEach before anything is written.
            req.ForEach(r=> {
                r.FlowId = r.FlowId ?? "0";
                r.SheetNo = r.SheetNo ?? "";
                r.ItemId = r.ItemId ?? "";
                r.UnitNo = r.UnitNo ?? "";
                r.UnitFactor = r.UnitFactor ?? "0";
                r.ActuralPrice = r.ActuralPrice ?? "0";
                r.ActuralQty = r.ActuralQty ?? "0";
                r.SubAmt = r.SubAmt ?? "0";
            });

            // The list is turned into a DataTable and bulk copied into ma_t_stocktaking_detail
            // using the current customer's connection string. Unlike the INSERT methods, no SQL
            // text or parameters are built, and nothing is returned.
            _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, req.ToDataTable(), "ma_t_stocktaking_detail");
        }

        /// <summary>
        /// 快速盘点 浏览单号，回填盘点单数据
        /// </summary>
        public List<MaPrInsertFastStocktakingResp> InsertFastStocktaking(string sheetNo)
        {
            DbPars[] paras ={
                           new DbPars() {  SqlDbType= SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo },

                                    };
            // Fast-stocktaking counterpart of InsertStocktaking: same parameter and same QueryData
            // arguments, with its own procedure and row type.
            return this.QueryData<MaPrInsertFastStocktakingResp>("ma_pr_insert_fast_stocktaking", paras, false, true, true);
        }
    }
}
