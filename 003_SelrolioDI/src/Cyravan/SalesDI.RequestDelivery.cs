/*
 * Reads and writes request sheets and outbound delivery sheets for the sales module. The two
 * insert methods write one row each into ma_t_request_master and ma_t_request_detail with
 * parameterized SQL; every other method calls a named stored procedure through the base-class
 * helpers ExecuteNonQuery, ExecuteScalar and QueryData. Each method first builds a set of VarChar
 * DbPars, often turning blank input into "" or "0". Several methods read the shared
 * _sysLogChannel.productCode to add columns or parameters, so the SQL text and the parameter list
 * have to change together. A master row and its detail rows are inserted by separate calls;
 * nothing here links them except the sheet number the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selrolio.Model.Sys.DBHelp;
using System.Data;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {

        /// <summary>
        /// 申请单,新增保存sql
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertRequestMaster(Selrolio.Model.Erp.Cyravan.MaTRequestMasterReq req)
        {
            // The default statement lists 16 columns and 16 matching @ placeholders. Each
            // placeholder must have one entry in the parameter list built next.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO  ma_t_request_master ([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag)");
            // Blank or null text fields become "", and Discount, RealAmt, PaidAmt and TotalAmt
            // become "0". For example, a RealAmt of "  " is sent as "0". OperDate becomes null
            // instead, so the column receives no date rather than an empty string. Every value is
            // typed VarChar, so the database does any conversion to numbers or dates.
            List<DbPars> pars = new List<DbPars>() {
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@BranchIdDb",Value=string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@VoucherNo",Value=string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@CustNo",Value=string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OrderType",Value=string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@Discount",Value=string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@RealAmt",Value=string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@PaidAmt",Value=string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@TotalAmt",Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag}
                                   };

            // For product codes "18" and "32" the insert also fills TemplateId. Only the SQL text
            // is replaced; the 16 parameters already built are reused and @TemplateId is appended
            // to them.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                // The builder is cleared first. Otherwise the second INSERT would be appended
                // after the first, and both would reach the database as one command.
                sbSql.Clear();
                sbSql.Append(@"INSERT INTO  ma_t_request_master ([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[TemplateId])
                                 VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@TemplateId)");
                // TemplateId is passed as received, with no blank-to-empty replacement like the
                // other fields.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@TemplateId", Value = req.TemplateId });
            }
            // Returns the int from the base ExecuteNonQuery. It uses the same three flag arguments
            // as InsertRequestDetail.
            return ExecuteNonQuery(sbSql.ToString(), pars.ToArray(), true, false, true);

        }

        /// <summary>
        /// 申请单,新增保存sql
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertRequestDetail(Selrolio.Model.Erp.Cyravan.MaTRequestDetailReq req)
        {
            // The detail insert writes 15 columns by default. FlowId and OldFlowId are supplied by
            // the caller, not generated here.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO ma_t_request_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo] )
                VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo)");
            // A blank FlowId, UnitFactor, price, quantity, SubAmt or SalePrice becomes "0". A
            // blank ProductDate becomes null. Text fields such as ItemId become "". Memo is passed
            // exactly as given, so a null Memo stays null and is not turned into "".
            List<DbPars> pars = new List<DbPars>() { 
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@ItemSubno",Value=string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@UnitNo" ,Value=string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@UnitFactor",Value=string.IsNullOrWhiteSpace(req.UnitFactor)?"0":req.UnitFactor},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OriginalPrice",Value=string.IsNullOrWhiteSpace(req.OriginalPrice)?"0":req.OriginalPrice},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OriginalQty",Value=string.IsNullOrWhiteSpace(req.OriginalQty)?"0":req.OriginalQty},                    
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@ActuralPrice",Value=string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":req.ActuralPrice},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@ActuralQty",Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@SubAmt",Value=string.IsNullOrWhiteSpace(req.SubAmt)?"0":req.SubAmt},                    
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OldFlowId",Value=string.IsNullOrWhiteSpace(req.OldFlowId)?"":req.OldFlowId},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@ProductDate",Value=string.IsNullOrWhiteSpace(req.ProductDate)?null:req.ProductDate},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@SalePrice",Value=string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@Memo",Value=req.Memo}                    
            };
            // Wrapping both the list and the code in commas makes this an exact-member test. A
            // code of "19" becomes ",19," and matches. A code of "1" becomes ",1," and does not
            // match, even though "1" appears inside ",19,".
            if (",4,19,21,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // The SQL is replaced with a 17-column version that adds PsSpec and Pcs. Clearing
                // first keeps a single INSERT in the command.
                sbSql.Clear();
                sbSql.Append(@"INSERT INTO ma_t_request_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice],[Memo],[PsSpec],[Pcs])
                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice,@Memo,@PsSpec,@Pcs)");
                // PsSpec and Pcs are added to the 15 existing parameters without blank
                // replacement. Their order in the list does not have to match the column order,
                // because they are bound by name.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PsSpec", Value = req.PsSpec });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Pcs", Value = req.Pcs });
            }

            // The returned int comes straight from ExecuteNonQuery.
            return ExecuteNonQuery(sbSql.ToString(), pars.ToArray(), true, false, true);
        }

        /// <summary>
        /// 审批申请单
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public string ApproveRequest(string operId, string sheetNo)
        {
            // Blank operator or sheet numbers are sent as "" rather than null. The procedure
            // therefore always receives both parameters.
            DbPars[] pars = {									                    
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
							  };
            // Runs ma_pr_approve_request and reads its scalar result as a string. This method does
            // not interpret that value; callers decide what it means.
            return ExecuteScalar<string>("ma_pr_approve_request", pars, false, true);
        }

        /// <summary>
        /// 按商品汇总查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetRequestItemSum(GetRequestItemSumReq req)
        {
            // Unlike most methods here, these six filters are passed exactly as received. A null
            // BeginDate or SupId reaches the procedure as null, not "".
            var pars = new List<DbPars>() { 
           								    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=req.BeginDate},
                                            new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=req.EndDate},
		                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@branchid",Value=req.BranchId},
									        new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@supid",Value=req.SupId},
									        new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@itemid",Value=req.ItemId},
                                            new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@itemsubno",Value=req.ItemSubNo}
                               };
            // Operator and login-branch filters are sent for two product series and for codes "10"
            // and "18". For any other product code the procedure gets only the six parameters
            // above, so it has to work without these two.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode)
                || ProductCodeType.IsWXSerie(_sysLogChannel.productCode)
                || _sysLogChannel.productCode == "10" || _sysLogChannel.productCode == "18")
            {
                // @operid and @branchidlogin are passed as received, again without blank
                // replacement.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@operid", Value = req.OperId });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@branchidlogin", Value = req.BranchIdLogin });
            }
            // QueryData returns the procedure's result sets as an untyped DataSet.
            return QueryData("ma_pr_get_request_itemsum", pars.ToArray());
        }

        /// <summary>
        /// 制单列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetRequestList(MaPrGetRequestListReq req)
        {
            // The dates, OperId and BranchNo are passed as received.
            var pars = new List<DbPars>(){
                                             new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=req.BeginDate},
											 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=req.EndDate},
											 new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=req.OperId},
										     new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@BranchNo",Value=req.BranchNo}					
                                           
                                         };
            // Only ItemId is normalized, so a missing item filter reaches the procedure as ""
            // rather than null.
            pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId });
           
            // The result is an untyped DataSet from ma_pr_get_request_list.
            return QueryData("ma_pr_get_request_list", pars.ToArray());
        }

        /// <summary>
        /// 申购单列表
        /// </summary>
        /// <param name="asOperno"></param>
        /// <param name="asFrom"></param>
        /// <param name="asTo"></param>
        /// <returns></returns>
        public List<MaPrDsSheetListResp> DsSheetList(string asOperno, string asFrom, string asTo)
        {
            // All three arguments are turned into "" when blank. An empty asFrom/asTo pair
            // therefore reaches the procedure as empty strings.
            DbPars[] pars = {
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@as_operno",Value=string.IsNullOrWhiteSpace(asOperno)?"":asOperno},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@as_from",Value=string.IsNullOrWhiteSpace(asFrom)?"":asFrom},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@as_to",Value=string.IsNullOrWhiteSpace(asTo)?"":asTo}                                                                                                  
                            };

            // The generic QueryData maps the procedure's rows to MaPrDsSheetListResp objects.
            return QueryData<MaPrDsSheetListResp>("ma_pr_ds_sheet_list", pars);

        }

        /// <summary>
        /// 删除销售申请单
        /// </summary>
        /// <param name="sheettype"></param>
        /// <param name="sheetno"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public List<MaPrSheetDeleteResp> SheetDelete(string sheettype, string sheetno, string operId)
        {
            // These parameters set no Size, unlike the rest of this class. Blank sheet type or
            // sheet number becomes "".
            var pars = new List<DbPars>() {									                  		
									new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName = "@sheettype",Value=string.IsNullOrWhiteSpace(sheettype)?"":sheettype},
									new DbPars{SqlDbType = SqlDbType.VarChar,ParameterName = "@sheet_no",Value=string.IsNullOrWhiteSpace(sheetno)?"":sheetno}
                                                         
							  };
            // The operator id is sent only for the product codes accepted by IsYS_ZYAllSerie. For
            // other codes the delete procedure is called with two parameters.
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@operid", Value = string.IsNullOrWhiteSpace(operId) ? "" : operId });
            }
            // The delete runs through QueryData rather than ExecuteNonQuery, so the caller gets
            // the rows the procedure returns as MaPrSheetDeleteResp.
            return QueryData<MaPrSheetDeleteResp>("ma_pr_sheet_delete", pars.ToArray());
        }

        /// <summary>
        /// 出库单查询(根据单据号查询出库信息)
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public DataSet GetDeliveryInfo(string sheetNo)
        {
            // A single sheet-number parameter. Blank input is sent as "".
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}

							  };

            // Returns the delivery details for that sheet as a DataSet.
            return QueryData("ma_pr_get_delivery_info", pars);
        }

        /// <summary>
        /// 出库单查询出单据列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetDeliveryList(MaPrGetDeliveryListReq req)
        {
            // Dates, OperId and BranchNo are passed as received, with no blank replacement.
            var pars = new List<DbPars>() {
									    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=req.BeginDate},
									    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=req.EndDate},
                                        new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=req.OperId},
									    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@branchno",Value=req.BranchNo}
							       };
            // The extra sheet filter is added for the YS-all series and for codes "18" and "32".
            // It uses the same comma-wrapped exact-member test as InsertRequestDetail.
            if (ProductCodeType.IsYSAllSerie(_sysLogChannel.productCode) ||
                ",18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // @sheet_no uses Size 8000 instead of the 500 used everywhere else, so a longer
                // sheet-number value can be passed. SheetNo itself is not normalized.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@sheet_no", Value = req.SheetNo });
            }
            // The result is an untyped DataSet from ma_pr_get_delivery_list.
            return QueryData("ma_pr_get_delivery_list", pars.ToArray());
        }

        /// <summary>
        /// 出库单明细查询(根据审核日期与门店)
        /// </summary>
        /// <param name="approveDate"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryMasterResp> GetDeliveryMaster(string approveDate, string branchNo)
        {
            // The approve date and branch number both become "" when blank. They are passed as
            // strings, so the procedure must accept the caller's date format.
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@approve_date",Value=string.IsNullOrWhiteSpace(approveDate)?"":approveDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@branch_no",Value=string.IsNullOrWhiteSpace(branchNo)?"":branchNo}

							  };
            // The procedure's rows are mapped to MaPrGetDeliveryMasterResp.
            return QueryData<MaPrGetDeliveryMasterResp>("ma_pr_get_delivery_master", pars);
        }

        /// <summary>
        /// 出库单查询(原单ERP)
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public DataSet GetDeliveryOriList(string beginDate, string endDate, string operId)
        {
            // Date range and operator are normalized to "" when blank.
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=string.IsNullOrWhiteSpace(beginDate)?"":beginDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=string.IsNullOrWhiteSpace(endDate)?"":endDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId}

							  };

            // Returns the ma_pr_get_delivery_orilist result as a DataSet.
            return QueryData("ma_pr_get_delivery_orilist", pars);
        }

        /// <summary>
        /// 析取商品供货特价
        /// </summary>
        /// <param name="rowVersion"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryspecPriceResp> GetItemDeliverySpecPriceList(string rowVersion, string BranchId)
        {
            // rowVersion becomes "" when blank, so a caller that has no version yet still sends
            // the parameter.
            List<DbPars> pars = new List<DbPars>()
            {
	                new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion}                    
            };
            // Product codes "2", "27" and "22" also filter by branch. The comma wrapping keeps "2"
            // from matching inside "27" or "22".
            if (",2,27,22,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId });
            }

            // The procedure's rows are mapped to MaPrGetDeliveryspecPriceResp.
            return QueryData<MaPrGetDeliveryspecPriceResp>("ma_pr_get_itemdeliveryspec_price_list", pars.ToArray());
        }

        /// <summary>
        /// 出库验收
        /// </summary>
        /// <param name="SheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryReceivingInfoResp> GetDeliveryReceivingInfo(string SheetNo)
        {
            // A single sheet-number parameter for the receiving lookup. Blank input is sent as "".
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo}

							  };

            // Rows come back typed as MaPrGetDeliveryReceivingInfoResp.
            return QueryData<MaPrGetDeliveryReceivingInfoResp>("ma_pr_get_delivery_receiving_info", pars);
        }

        /// <summary>
        /// 出库验收查询列表(按单据展示)
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="OperId"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        public DataSet GetDeliveryReceivingList(string BeginDate, string EndDate, string OperId, string branchNo)
        {
            // All four filters are normalized to "" when blank. The branch parameter is named
            // @branchno here, while GetDeliveryReturnList sends @BranchNo.
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@branchno",Value=string.IsNullOrWhiteSpace(branchNo)?"":branchNo}

							  };
            // Returns the ma_pr_get_delivery_receiving_list result as a DataSet.
            return QueryData("ma_pr_get_delivery_receiving_list", pars);
        }

        /// <summary>
        /// 出库验收查询列表(原单)
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryReceivingOrilistResp> GetDeliveryReceivingOrilist(string BeginDate, string EndDate, string OperId)
        {
            // This is the same date-range-and-operator pattern as GetDeliveryOriList, but the
            // result comes back as a typed list.
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                                    new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId}

							  };

            // The procedure's rows are mapped to MaPrGetDeliveryReceivingOrilistResp.
            return QueryData<MaPrGetDeliveryReceivingOrilistResp>("ma_pr_get_delivery_receiving_orilist", pars);
        }

        /// <summary>
        /// 出库退货
        /// </summary>
        /// <param name="SheetNo"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryReturnInfoResp> GetDeliveryReturnInfo(string SheetNo)
        {
            // Blank sheet numbers are sent as "" to the return-info procedure.
            DbPars[] pars = {
									new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo}

							  };

            // The procedure's rows are mapped to MaPrGetDeliveryReturnInfoResp.
            return QueryData<MaPrGetDeliveryReturnInfoResp>("ma_pr_get_delivery_return_info", pars);
        }

        /// <summary>
        /// 查询出已退货单格
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="OperId"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        public List<MaPrGetDeliveryReturnListResp> GetDeliveryReturnList(string BeginDate, string EndDate, string OperId, string branchNo)
        {
            // The four filters are normalized to "" when blank, in the same order as
            // GetDeliveryReceivingList.
            DbPars[] pars = { new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                              new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                              new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId},
                              new DbPars{SqlDbType = SqlDbType.VarChar,Size=500,ParameterName = "@BranchNo",Value=string.IsNullOrWhiteSpace(branchNo)?"":branchNo}

							  };

            // The procedure's rows are mapped to MaPrGetDeliveryReturnListResp.
            return QueryData<MaPrGetDeliveryReturnListResp>("ma_pr_get_delivery_return_list", pars);
        }
    }
}
