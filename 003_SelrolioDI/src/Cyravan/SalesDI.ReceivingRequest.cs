/*
 * Writes receiving notes, receiving-return sheets and purchase request sheets to the database
 * through the BaseDI helpers ExecuteNonQuery and QueryData. It either sends parameterized INSERT
 * text or calls a named stored procedure. The two detail inserts start from a base column list.
 * Depending on _sysLogChannel.productCode, they swap in a longer statement and append the matching
 * extra parameters, so the SQL text and the parameter list must always change together. Every
 * value is bound as VarChar, and blank inputs become "" for text, "0" for numbers or null for
 * dates. Sheet generation, approval and request lookups pass one to three identifiers to a
 * procedure and return an int, a typed list or a DataSet.
 */
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        #region 入库单
        /// <summary>
        /// INS入库单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertReceivingNoteDetail(MaTReceivingNoteDetailReq req)
        {
            // The base statement covers the fifteen columns written for every product code. A
            // branch below may replace this text completely, but it keeps reusing the fifteen
            // parameters already in list and only appends to it.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"INSERT INTO ma_t_receiving_note_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[SupNo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@SupNo)");
            // Blank or whitespace fields are normalized before binding. FlowId, UnitFactor,
            // prices, quantities and SubAmt fall back to the string "0". Codes and OldFlowId fall
            // back to "". ProductDate alone becomes null. Because every parameter is VarChar, a
            // value such as "12.50" travels as text.
            List<DbPars> list = new List<DbPars>
            {
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@FlowId",
                    Value = string.IsNullOrWhiteSpace(req.FlowId)? "0" :req.FlowId },
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SheetNo",
                    Value = string.IsNullOrWhiteSpace(req.SheetNo)? "":req.SheetNo },
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ItemId",
                    Value = string.IsNullOrWhiteSpace(req.ItemId)? "":req.ItemId},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ItemSubno",
                    Value = string.IsNullOrWhiteSpace(req.ItemSubno)? "":req.ItemSubno},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@UnitNo",
                    Value = string.IsNullOrWhiteSpace(req.UnitNo)? "":req.UnitNo },
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@UnitFactor",
                    Value = string.IsNullOrWhiteSpace(req.UnitFactor)? "0" :req.UnitFactor},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OriginalPrice",
                    Value = string.IsNullOrWhiteSpace(req.OriginalPrice)? "0" :req.OriginalPrice},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OriginalQty",
                    Value = string.IsNullOrWhiteSpace(req.OriginalQty)? "0" :req.OriginalQty},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ActuralPrice",
                    Value = string.IsNullOrWhiteSpace(req.ActuralPrice)? "0" :req.ActuralPrice},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ActuralQty",
                    Value = string.IsNullOrWhiteSpace(req.ActuralQty)? "0" :req.ActuralQty},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SubAmt",
                    Value = string.IsNullOrWhiteSpace(req.SubAmt)? "0" :req.SubAmt},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OldFlowId",
                    Value = string.IsNullOrWhiteSpace(req.OldFlowId)? "" :req.OldFlowId},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ProductDate",
                    Value = string.IsNullOrWhiteSpace(req.ProductDate)? (object)null :req.ProductDate},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SalePrice",
                    Value = string.IsNullOrWhiteSpace(req.SalePrice)? "0" :req.SalePrice},
                new DbPars{SqlDbType = SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SupNo",
                    Value = string.IsNullOrWhiteSpace(req.SupNo)? "":req.SupNo},
            };


            //分支
            if (",9,2,5,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Product codes are matched by wrapping both sides in commas. For code "2" the
                // probe ",2," is found in ",9,2,5,". A code "1" gives ",1,", which does not match
                // the 1 inside "15", "19" or "21" in the next list. A null code becomes ",," and
                // matches no list. The replacement statement is the base one with BranchId and
                // Memo appended.
                sb.Clear();
                sb.Append(@"INSERT INTO ma_t_receiving_note_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[SupNo],[BranchId],[Memo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@SupNo,@BranchId,@Memo)");
                // BranchId gets a blank-to-"" default and a size of 200, unlike the 500 used for
                // the base fields.
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchId) ? "" : req.BranchId });
                // Memo is bound exactly as given, with no blank check, so a null or empty Memo
                // reaches the parameter unchanged.
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = req.Memo });
            }
            else if (",29,15,19,21,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Codes 29, 15, 19, 21 and 4 get the base columns plus Memo, ValidDate, CgSpec,
                // CgUnitNo and Pcs. Because this is an else-if chain, a code runs at most one of
                // these three branches.
                sb.Clear();
                sb.Append(@"INSERT INTO ma_t_receiving_note_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[SupNo],[Memo],[ValidDate],[CgSpec],[CgUnitNo],[Pcs])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@SupNo,@Memo,@ValidDate,@CgSpec,@CgUnitNo,@Pcs)");
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = req.Memo });
                // ValidDate follows the ProductDate rule: a blank value becomes null rather than
                // an empty string.
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@ValidDate", Value = string.IsNullOrWhiteSpace(req.ValidDate) ? (object)null : req.ValidDate });
                // CgSpec, CgUnitNo and Pcs, like Memo, are bound without any default, so blanks
                // pass through as they arrive.
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CgSpec", Value = req.CgSpec });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CgUnitNo", Value = req.CgUnitNo });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = req.Pcs });
            }
            else if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                // Codes 18 and 32 use exact comparisons rather than a comma list. Their statement
                // is the previous branch's statement with VoucherItemSequence inserted between
                // Memo and ValidDate. Every @name in VALUES needs a parameter of that name
                // appended below.
                sb.Clear();
                sb.Append(@"INSERT INTO ma_t_receiving_note_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[SupNo],[Memo],[VoucherItemSequence],[ValidDate],[CgSpec],[CgUnitNo],[Pcs])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@SupNo,@Memo,@VoucherItemSequence,@ValidDate,@CgSpec,@CgUnitNo,@Pcs)");
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = req.Memo });
                // VoucherItemSequence is bound as given, with no blank check and no default.
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@VoucherItemSequence", Value = req.VoucherItemSequence });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@ValidDate", Value = string.IsNullOrWhiteSpace(req.ValidDate) ? (object)null : req.ValidDate });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CgSpec", Value = req.CgSpec });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@CgUnitNo", Value = req.CgUnitNo });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = req.Pcs });
            }

            //*添加批
            if (",24,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // This check is a separate if, not part of the else-if chain above, so it is
                // evaluated after whichever branch ran. Codes 24 and 27 appear in none of the
                // earlier lists, so list still holds only the fifteen base parameters when this
                // branch runs. Putting 24 or 27 into an earlier list would leave that branch's
                // BranchId or Memo in list, and a second one would be appended here.
                sb.Clear();
                // The statement is the base columns plus BranchId, Memo and ValidDate. These are
                // the extras of the 9/2/5 branch with ValidDate added after Memo.
                sb.Append(@"INSERT INTO ma_t_receiving_note_detail (FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[SupNo],[BranchId],[Memo],[ValidDate])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@SupNo,@BranchId,@Memo,@ValidDate)");
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchId) ? "" : req.BranchId });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = req.Memo });
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 200, ParameterName = "@ValidDate", Value = string.IsNullOrWhiteSpace(req.ValidDate) ? (object)null : req.ValidDate });
            }
            // Whichever statement was left in sb is sent with the accumulated list. In this file,
            // every call that passes SQL text gives true as its first flag. Every call that passes
            // a procedure name gives false.
            return ExecuteNonQuery(sb.ToString(), list.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 生成入库退回单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertReceivingReturnResp> InsertReceivingReturn(string sheetNo)
        {
            // The only input is the sheet number, which becomes "" rather than null when blank.
            DbPars[] pars ={
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@sheet_no",
                                 Value = string.IsNullOrWhiteSpace(sheetNo) ?  "":sheetNo
                             }
                         };
            // The procedure's result rows are mapped to MaPrInsertReceivingReturnResp and returned
            // as a list. As with the other procedure calls, the first flag is false.
            return QueryData<MaPrInsertReceivingReturnResp>("ma_pr_insert_receiving_return", pars, false, true, false, false);
        }


        /// <summary>
        /// 入库退回单主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertReceivingReturnMaster(MaPrInsertReceivingReturnMasterReq req)
        {
            // Unlike the detail inserts, the return master uses one fixed sixteen-column statement
            // with no product-code branches, so every product code writes the same columns.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"INSERT INTO ma_t_receiving_return_master([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");
            // Defaults follow the detail rules. Discount, RealAmt, PaidAmt and TotalAmt become "0"
            // when blank, and OperDate becomes null. Every other field, including Memo and UpFlag,
            // becomes "". The first parameter is named @Sheetno to match the placeholder in the
            // statement, although the request property is SheetNo.
            DbPars[] pars = {  
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@Sheetno",
                                 Value = string.IsNullOrWhiteSpace(req.SheetNo)? "":req.SheetNo
                             },                       
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@BranchId",
                                 Value = string.IsNullOrWhiteSpace(req.BranchId)? "":req.BranchId
                             },                       
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@BranchIdDb",
                                 Value = string.IsNullOrWhiteSpace(req.BranchIdDb)? "":req.BranchIdDb
                             },   
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@VoucherNo",
                                 Value = string.IsNullOrWhiteSpace(req.VoucherNo)? "":req.VoucherNo
                             },                                                      
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@CustNo",
                                 Value = string.IsNullOrWhiteSpace(req.CustNo)? "":req.CustNo
                             },   
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@SupNo",
                                 Value = string.IsNullOrWhiteSpace(req.SupNo)? "":req.SupNo
                             },   
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OrderType",
                                 Value = string.IsNullOrWhiteSpace(req.OrderType)? "":req.OrderType
                             },   
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@Discount",
                                 Value = string.IsNullOrWhiteSpace(req.Discount)? "0":req.Discount
                             },                            
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@RealAmt",
                                 Value = string.IsNullOrWhiteSpace(req.RealAmt)? "0":req.RealAmt
                             },                          
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@PaidAmt",
                                 Value = string.IsNullOrWhiteSpace(req.PaidAmt)? "0":req.PaidAmt
                             },                       
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OperId",
                                 Value = string.IsNullOrWhiteSpace(req.OperId)? "":req.OperId
                             }, 
                            new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OperDate",
                                 Value = string.IsNullOrWhiteSpace(req.OperDate)? (object)null:req.OperDate
                             },
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OrderMan",
                                 Value = string.IsNullOrWhiteSpace(req.OrderMan)? "":req.OrderMan
                             }, 
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@TotalAmt",
                                 Value = string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt
                             }, 
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@Memo",
                                 Value = string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo
                             },                              
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@UpFlag",
                                 Value = string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag
                             },
                             
                            
        };
            // The statement is sent as SQL text with the same flag pattern as the two detail
            // inserts, and the int from ExecuteNonQuery is returned unchanged.
            return ExecuteNonQuery(sb.ToString(), pars, true, false, true, false);

        }

        /// <summary>
        /// INS入库退回单明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertReceivingReturnDetail(MaPrInsertReceivingReturnDetailReq req)
        {
            // The base return-detail statement has fourteen columns. It is the receiving-note base
            // set without SupNo, so no supplier code is written to return details.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"INSERT INTO  ma_t_receiving_return_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice)"
                    );
            // Blank defaults match the receiving-note detail: FlowId, prices, quantities, factor
            // and amounts become "0", codes and OldFlowId become "", and ProductDate becomes null.
            List<DbPars> list = new List<DbPars>
            {
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@FlowId",
                    Value = string.IsNullOrWhiteSpace(req.FlowId)? "0" :req.FlowId },
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SheetNo",
                    Value = string.IsNullOrWhiteSpace(req.SheetNo)? "":req.SheetNo },
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ItemId",
                    Value = string.IsNullOrWhiteSpace(req.ItemId)? "":req.ItemId},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ItemSubno",
                    Value = string.IsNullOrWhiteSpace(req.ItemSubno)? "":req.ItemSubno},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@UnitNo",
                    Value = string.IsNullOrWhiteSpace(req.UnitNo)? "":req.UnitNo },
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@UnitFactor",
                    Value = string.IsNullOrWhiteSpace(req.UnitFactor)? "0" :req.UnitFactor},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OriginalPrice",
                    Value = string.IsNullOrWhiteSpace(req.OriginalPrice)? "0" :req.OriginalPrice},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OriginalQty",
                    Value = string.IsNullOrWhiteSpace(req.OriginalQty)? "0" :req.OriginalQty},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ActuralPrice",
                    Value = string.IsNullOrWhiteSpace(req.ActuralPrice)? "0" :req.ActuralPrice},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ActuralQty",
                    Value = string.IsNullOrWhiteSpace(req.ActuralQty)? "0" :req.ActuralQty},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SubAmt",
                    Value = string.IsNullOrWhiteSpace(req.SubAmt)? "0" :req.SubAmt},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@OldFlowId",
                    Value = string.IsNullOrWhiteSpace(req.OldFlowId)? "" :req.OldFlowId},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@ProductDate",
                    Value = string.IsNullOrWhiteSpace(req.ProductDate)? (object)null :req.ProductDate},
                new DbPars{SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    ParameterName = "@SalePrice",
                    Value = string.IsNullOrWhiteSpace(req.SalePrice)? "0" :req.SalePrice},
            };

            // Memo is written only for code "9" or for codes that ProductCodeType.IsYS_ZYSerie or
            // ProductCodeType.IsWXAllSerie accepts. Every other code keeps the fourteen-column
            // insert, and the request's Memo is not sent.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode)
                || _sysLogChannel.productCode == "9"
                || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode)
                )
            {
                // The replacement statement appends Memo as the fifteenth column. The list keeps
                // its fourteen base parameters and gains @Memo, bound as given without a blank
                // check.
                sb.Clear();
                sb.Append(@"INSERT INTO  ma_t_receiving_return_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo)"
                );
                list.Add(new DbPars
                { SqlDbType = System.Data.SqlDbType.VarChar, Size = 500, ParameterName = "@Memo", Value = req.Memo });
            }

            // The int from ExecuteNonQuery is returned unchanged for both the fourteen- and
            // fifteen-column forms.
            return ExecuteNonQuery(sb.ToString(), list.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 审核入库单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int ApproveReceivingNote(string operId, string sheetNo)
        {
            // Both identifiers are sent by name as @OperId and @SheetNo. Blanks become "" rather
            // than null, so the procedure receives empty strings instead of missing values.
            DbPars[] pars = {
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OperId",
                                 Value = string.IsNullOrWhiteSpace(operId)?"":operId
                             },                        
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@SheetNo",
                                 Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo
                             }
                         };
            // This is a procedure call. The flags differ from the text inserts only in the first
            // one, which is false here.
            return ExecuteNonQuery("ma_pr_approve_receiving_note", pars, false, false, true, false);
        }

        /// <summary>
        /// 审核入库退回单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public int ApproveReceivingReturn(string operId, string sheetNo)
        {
            // Same two parameters and defaults as ApproveReceivingNote, sent to the
            // receiving-return approval procedure instead.
            DbPars[] pars = {
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OperId",
                                 Value = string.IsNullOrWhiteSpace(operId)?"":operId
                             },                        
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@SheetNo",
                                 Value = string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo
                             }
                         };
            return ExecuteNonQuery("ma_pr_approve_receiving_return", pars, false, false, true, false);
        }
        #endregion

        #region 采购需求单
        /// <summary>
        /// 获取采购需求单信息
        /// </summary>
        /// <param name="SheetNo"></param>
        /// <param name="sheetType"></param>
        /// <returns></returns>
        public DataSet GetRequestInfo(string SheetNo, string sheetType)
        {
            // These procedures take the names @sheet_no and @sheet_type, while the approval
            // procedures use @OperId and @SheetNo. Each parameter name must match the one its
            // procedure declares.
            DbPars[] pars ={
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@sheet_no",
                                 Value = string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo
                             },new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@sheet_type",
                                 Value = string.IsNullOrWhiteSpace(sheetType)?"":sheetType
                             }
                         };
            // This QueryData call returns the procedure's results as an untyped DataSet rather
            // than a mapped list, so callers read the tables and columns themselves.
            return QueryData("ma_pr_get_request_info", pars, false, true, false);
        }

        /// <summary>
        /// 获取采购需求的原始数据
        /// </summary>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="operId">操作员id</param>
        /// <returns></returns>
        public DataSet GetRequestOriList(string beginDate, string endDate, string operId)
        {
            // Dates are passed as strings. A blank date becomes "" here, unlike ProductDate,
            // ValidDate and OperDate in the inserts, which become null when blank.
            DbPars[] pars ={
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@begin_date",
                                 Value = string.IsNullOrWhiteSpace(beginDate)?"":beginDate
                             },
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@end_date",
                                 Value = string.IsNullOrWhiteSpace(endDate)?"":endDate
                             },new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@OperId",
                                 Value = string.IsNullOrWhiteSpace(operId)?"":operId
                             }
                         };
            // The DataSet from ma_pr_get_request_orilist is returned as is. The date strings and
            // operator id are not checked or converted on this side.
            return QueryData("ma_pr_get_request_orilist", pars, false, true, false);
        }


        /// <summary>
        /// 生成采购需求单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertRequestResp> InsertRequest(string sheetNo)
        {
            // The sheet number is the only input, and a blank becomes "". The procedure's result
            // rows are mapped to MaPrInsertRequestResp.
            DbPars[] pars ={
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@sheet_no",
                                 Value = string.IsNullOrWhiteSpace(sheetNo) ?  "":sheetNo
                             }
                         };
            return QueryData<MaPrInsertRequestResp>("ma_pr_insert_request", pars, false, true, false, false);
        }

        /// <summary>
        /// 生成采购需求单(微信) 
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertTicketResp> InsertRequestWeiXin(string sheetNo)
        {
            // This makes the same single-parameter call as InsertRequest, but to the weixin
            // procedure. Its rows map to MaPrInsertTicketResp rather than MaPrInsertRequestResp.
            DbPars[] pars ={
                             new DbPars{
                                 SqlDbType = System.Data.SqlDbType.VarChar,
                                 Size = 500,
                                 ParameterName = "@sheet_no",
                                 Value = string.IsNullOrWhiteSpace(sheetNo) ?  "":sheetNo
                             }
                         };
            return QueryData<MaPrInsertTicketResp>("ma_pr_insert_request_weixin", pars, false, true, false, false);
        }
        #endregion
    }
}
