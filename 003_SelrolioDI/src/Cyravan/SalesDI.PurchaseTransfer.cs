/*
 * Wraps sheet operations for returns, purchase orders, purchase plans and transfers as
 * parameterised database calls on the partial SalesDI class. Most methods build a set of VarChar
 * DbPars, turn blank text into "", "0" or null, and pass them with a stored-procedure name to the
 * inherited QueryData or ExecuteNonQuery. Several methods read _sysLogChannel.productCode. It
 * decides which optional parameters get appended or which flag values are passed, so a parameter
 * list can differ by product code and must match what the procedure accepts.
 * InsertTransferInMaster and InsertTransferInDetail instead send inline INSERT text with isSqlText
 * and useTran set to true. The methods keep no state of their own between calls.
 */
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    /// <summary>
    /// 销售数据访问接口
    /// </summary>
    public partial class SalesDI : BaseDI
    {
        #region 商品退货
        /// <summary>
        /// 批准退货单
        /// </summary>
        /// <param name="operId">操作员工号</param>
        /// <param name="sheetNo">退货单号</param>
        /// <returns>返回受影响的行数</returns>
        public int ApproveDeliveryReturn(string operId, string sheetNo)
        {
            // Blank, whitespace-only or null operator and sheet numbers become "", so the
            // procedure never gets a whitespace-only or null value from these two arguments.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };
            // Both branches call the same procedure with the same parameters, and only isLogSql
            // differs. It is true when IsYS_ZYAllSerie accepts the product code and the code is
            // not "10". A code of "10" therefore always takes the false branch, whatever the
            // helper returns for it.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode)&&_sysLogChannel.productCode !="10")//医疗、原10序列
            {
                return ExecuteNonQuery("ma_pr_approve_delivery_return", pars, useTran: false, isLogSql: true);
            }
            else
            {
                return ExecuteNonQuery("ma_pr_approve_delivery_return", pars, useTran: false, isLogSql: false);
            }
            
        }
        #endregion

        #region 进货单
        /// <summary>
        /// req must not be null, because SheetNo and SheetType are read from it directly; blank
        /// values are sent as "".
        /// </summary>
        public List<MaPrGetPurchaseOrderInfoResp> GetPurchaseOrderInfo(MaPrGetPurchaseOrderInfoReq req)
        {
            List<DbPars> pars = new List<DbPars>{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo}
            };
            // @sheet_type is appended for every product code except "15", "19" and "21". For
            // example, code "15" sends only @sheet_no, while code "2" sends @sheet_no and
            // @sheet_type.
            if (_sysLogChannel.productCode != "15" && _sysLogChannel.productCode != "19" && _sysLogChannel.productCode != "21")
            {
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_type", Value = string.IsNullOrWhiteSpace(req.SheetType) ? "" : req.SheetType });
            }
            return QueryData<MaPrGetPurchaseOrderInfoResp>("ma_pr_get_purchase_order_info", pars.ToArray());
        }
        /// <summary>
        /// Unlike most methods here, the date, operator, sheet and supplier values are passed
        /// exactly as received, with no blank-to-empty conversion. A null or whitespace value
        /// reaches DbPars unchanged.
        /// </summary>
        public List<MaPrGetPurchaseOrderListResp> GetPurchaseOrderList(string BeginDate, string EndDate, string OperId, string SupNo, string SheetNo, string br, string ItemId)
        {
            // @sheet_no is sized 8000 rather than 500, so this filter can carry a much longer
            // value than the other parameters.
            List<DbPars> pars = new List<DbPars>{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=BeginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=EndDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=OperId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@sheet_no",Value=SheetNo}
            };
            // The supplier number can be sent under two names: @sup_no when IsWXAllSerie accepts
            // the code, and @supno for the codes listed below. A code that passes both checks
            // sends the same SupNo twice, once under each name.
            if (Selrolio.Model.Sys.ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sup_no", Value = SupNo });

            // Wrapping both the list and the code in commas makes this an exact match against the
            // list. Code "24" builds ",24,", which is found. Code "4" builds ",4,", which is not
            // found, even though the digit appears inside "24". A null code builds ",," and never
            // matches.
            if (",9,2,27,5,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@supno", Value = SupNo });
            }

            // @ItemId and @BranchNo are always appended last, after any supplier parameter. Only
            // ItemId is turned from blank into "", and br goes through as given.
            pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(ItemId) ? "" : ItemId });
            pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = (br) });
            return QueryData<MaPrGetPurchaseOrderListResp>("ma_pr_get_purchase_order_list", pars.ToArray());
        }
        /// <summary>
        /// Uses the untyped QueryData overload and returns the DataSet as the procedure produced
        /// it, instead of mapped response objects.
        /// </summary>
        public System.Data.DataSet GetPurchaseOrderOriList(string BeginDate, string EndDate, string OperId, string SupNO)
        {
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@supno",Value=string.IsNullOrWhiteSpace(SupNO)?"":SupNO}
            };
            return QueryData("ma_pr_get_purchase_order_orilist", pars);
        }
        public List<MaPrInsertPurchaseOrderResp> InsertPurchaseOrder(string sheetNo)
        {
            // A blank sheet number is sent as "", so the procedure decides what an empty key
            // means.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };
            // The insert goes through QueryData and returns typed result rows instead of an
            // affected-row count. It always passes isLogSql: true, with no product-code check.
            return QueryData<MaPrInsertPurchaseOrderResp>("ma_pr_insert_purchase_order", pars, isLogSql: true);
        }
        /// <summary>
        /// 批准进货单
        /// </summary>
        /// <param name="operId">操作员工号</param>
        /// <param name="sheetNo">送货单号</param>
        /// <returns>返回受影响的行数</returns>
        public int ApprovePurchaseOrder(string operId, string sheetNo)
        {
            // Normalisation matches ApproveDeliveryReturn: blank operator or sheet numbers become
            // "".
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };
            // Uses the same condition as ApproveDeliveryReturn. isLogSql is true only when
            // IsYS_ZYAllSerie accepts the code and the code is not "10"; the procedure and
            // parameters are the same in both branches.
            if (Selrolio.Model.Sys.ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "10")//医疗、原10序列
            {
                return ExecuteNonQuery("ma_pr_approve_purchase_order", pars, useTran: false, isLogSql: true);
            }
            else
            {
                return ExecuteNonQuery("ma_pr_approve_purchase_order", pars, useTran: false, isLogSql: false);
            }
        }
        #endregion

        #region 采购单
        /// <summary>
        /// req fields are passed without conversion, so a null BeginDate, EndDate, OperId or
        /// SheetNo reaches DbPars as null. req itself must not be null.
        /// </summary>
        public System.Data.DataSet GetPurchaseOrderPlanList(GetPurchaseOrderPlanListReq req)
        {
            List<DbPars> pars = new List<DbPars>{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=req.BeginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=req.EndDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=req.OperId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=req.SheetNo}
            };
            // @cust_no is added when IsWXSerie accepts the code or the code is exactly "18". This
            // uses IsWXSerie, not the IsWXAllSerie helper used in GetPurchaseOrderList, so the two
            // methods can take different sets of codes.
            if (Selrolio.Model.Sys.ProductCodeType.IsWXSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "18")
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@cust_no", Value = req.CustNo });
            // Returns the untyped DataSet, one result per procedure output, with no mapping.
            return QueryData("ma_pr_get_purchase_orderplan_list", pars.ToArray());
        }
        /// <summary>
        /// Only the sheet number is sent, unconverted from req.SheetNo, and no product-code rule
        /// applies here.
        /// </summary>
        public System.Data.DataSet GetPurchaseOrderPlanInfo(GetPurchaseOrderPlanInfoReq req)
        {
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=req.SheetNo}
            };
            return QueryData("ma_pr_get_purchase_orderplan_info", pars);
        }
        /// <summary>
        /// A blank sheet number becomes "" and the typed rows come back from QueryData.
        /// </summary>
        public List<InsertPurchaseOrderPlanResp> InsertPurchaseOrderPlan(string sheetNo)
        {
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };
            return QueryData<InsertPurchaseOrderPlanResp>("ma_pr_insert_purchase_orderplan", pars);
        }
        /// <summary>
        /// The arguments come in the order sheet number, then operator, which is the reverse of the
        /// approve methods. Neither value is normalised, so null or blank strings go through as
        /// given.
        /// </summary>
        public int InsertPurchaseOrderPlanTransfer(string sheetNo,string operId)
        {
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=sheetNo}
                ,new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=operId}
            };
            // Runs as a non-query procedure with useTran and isLogSql both false and returns
            // ExecuteNonQuery's integer.
            return ExecuteNonQuery("ma_pr_insert_purchase_orderplan_transfer", pars, useTran: false, isLogSql: false);
        }
        #endregion

        #region 调入单
        /// <summary>
        /// 获取调入单明细信息
        /// </summary>
        /// <param name="sheetNo">调入单号</param>
        /// <returns></returns>
        public List<MaPrGetTransferinInfoResp> GetTransferinInfo(string sheetNo)
        {
            // A blank or null sheet number is sent as "" rather than null.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };

            return QueryData<MaPrGetTransferinInfoResp>("ma_pr_get_transferin_info", pars);
        }
        /// <summary>
        /// 获取调入单列表
        /// </summary>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="operId">操作员工号</param>
        /// <param name="BranchId">调入部门号</param>
        /// <param name="BranchIdDb">调出部门号</param>
        /// <returns></returns>
        public List<MaPrGetTransferinListResp> GetTransferinList(string beginDate, string endDate, string operId, string BranchId, string BranchIdDb)
        {
            // All five filters become "" when blank. Omitted dates, operator or branches therefore
            // reach the procedure as empty strings rather than nulls.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(beginDate)?"":beginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(endDate)?"":endDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(BranchId)?"":BranchId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value=string.IsNullOrWhiteSpace(BranchIdDb)?"":BranchIdDb},
            };
            return QueryData<MaPrGetTransferinListResp>("ma_pr_get_transferin_list", pars);
        }
        #endregion

        #region 调出单
        /// <summary>
        /// 获取调出单明细信息
        /// </summary>
        /// <param name="sheetNo">调出单号</param>
        /// <returns></returns>
        public List<MaPrGetTransferoutInfoResp> GetTransferoutInfo(string sheetNo)
        {
            // Same blank-to-"" rule as GetTransferinInfo, with the transfer-out procedure name.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };

            return QueryData<MaPrGetTransferoutInfoResp>("ma_pr_get_transferout_info", pars);
        }
        /// <summary>
        /// 获取调出单列表
        /// </summary>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="operId">操作员工号</param>
        /// <param name="BranchId">调出部门号</param>
        /// <param name="BranchIdDb">调入部门号</param>
        /// <returns></returns>
        public System.Data.DataSet GetTransferoutList(string beginDate, string endDate, string operId, string BranchId, string BranchIdDb, string SheetType, string SheetNo)
        {
            // Built as a List because @sheet_no may be appended. For product codes outside the
            // list below, the SheetNo argument is accepted but never sent.
            List<DbPars> pars = new List<DbPars> {
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(beginDate)?"":beginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(endDate)?"":endDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(BranchId)?"":BranchId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value=string.IsNullOrWhiteSpace(BranchIdDb)?"":BranchIdDb},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetType",Value=string.IsNullOrWhiteSpace(SheetType)?"":SheetType},
            };
            // Same comma-wrapped exact match as GetPurchaseOrderList, over the list
            // ",18,32,5,24,". Code "32" appends @sheet_no, while code "3" does not, because ",3,"
            // is not in the list.
            if (",18,32,5,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // Sized 8000 like the purchase-order sheet filter, so a long sheet-number value
                // fits here.
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@sheet_no", Value = (string.IsNullOrWhiteSpace(SheetNo) ? "" : SheetNo) });
            }

            return QueryData("ma_pr_get_transferout_list", pars.ToArray());
        }
        public System.Data.DataSet GetTransferoutOrilist(string beginDate, string endDate, string operId)
        {
            // Only dates and operator are sent. Each becomes "" when blank, and no product-code
            // rule applies.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@begin_date",Value=string.IsNullOrWhiteSpace(beginDate)?"":beginDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(endDate)?"":endDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId},
                };
            return QueryData("ma_pr_get_transferout_orilist", pars);
        }
        /// <summary>
        /// 审批调入单
        /// </summary>
        /// <param name="sheetNo">调拨单号</param>
        /// <returns></returns>
        public List<MaPrInsertTransferInResp> InsertTransferIn(string sheetNo)
        {
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };

            // Runs the procedure through QueryData and returns typed rows, not an affected-row
            // count, even though the name starts with Insert.
            return QueryData<MaPrInsertTransferInResp>("ma_pr_insert_transfer_in", pars);
        }
        /// <summary>
        /// 插入调入单主表数据
        /// </summary>
        /// <param name="req">调入单主表数据实体</param>
        /// <returns>返回受影响的行数</returns>
        public int InsertTransferInMaster(MaTTransferInMasterReq req)
        {
            // The StringBuilder holds a single literal, so the statement text is the same on every
            // call and only the parameter values change.
            StringBuilder sbSql = new StringBuilder();

            // The column list and the VALUES list are matched by position. Each new column needs a
            // value in the same position, a matching @name, and an entry in pars below. The
            // embedded line break and spaces are only whitespace inside the SQL text.
            sbSql.Append("INSERT INTO [ma_t_transfer_in_master]([Sheetno],[BranchId],[BranchIdDb],[VoucherNo],[CustNo],[SupNo],[OrderType],[Discount],[RealAmt],[PaidAmt],[OperId],[OperDate],[OrderMan],[TotalAmt],[Memo],[UpFlag],[TransNo])\r\n                         VALUES(@Sheetno,@BranchId,@BranchIdDb,@VoucherNo,@CustNo,@SupNo,@OrderType,@Discount,@RealAmt,@PaidAmt,@OperId,@OperDate,@OrderMan,@TotalAmt,@Memo,@UpFlag,@TransNo)");

            // Discount, RealAmt, PaidAmt and TotalAmt default to "0" when blank, text fields
            // default to "", and OperDate defaults to null. Every value is sent as VarChar, so
            // conversion to the column types happens in the database. req must not be null.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Sheetno",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchIdDb",Value=string.IsNullOrWhiteSpace(req.BranchIdDb)?"":req.BranchIdDb},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@VoucherNo",Value=string.IsNullOrWhiteSpace(req.VoucherNo)?"":req.VoucherNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CustNo",Value=string.IsNullOrWhiteSpace(req.CustNo)?"":req.CustNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SupNo",Value=string.IsNullOrWhiteSpace(req.SupNo)?"":req.SupNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderType",Value=string.IsNullOrWhiteSpace(req.OrderType)?"":req.OrderType},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Discount",Value=string.IsNullOrWhiteSpace(req.Discount)?"0":req.Discount},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@RealAmt",Value=string.IsNullOrWhiteSpace(req.RealAmt)?"0":req.RealAmt},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PaidAmt",Value=string.IsNullOrWhiteSpace(req.PaidAmt)?"0":req.PaidAmt},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@TotalAmt",Value=string.IsNullOrWhiteSpace(req.TotalAmt)?"0":req.TotalAmt},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag)?"":req.UpFlag},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@TransNo",Value=string.IsNullOrWhiteSpace(req.TransNo)?"":req.TransNo}
            };

            // Passes isSqlText: true so the text above runs as a statement, not a procedure name.
            // It also passes useTran: true, unlike the procedure calls in this class, and returns
            // ExecuteNonQuery's integer.
            return this.ExecuteNonQuery(sbSql.ToString(), pars, isSqlText: true, useTran: true, isLogSql: false);
        }
        /// <summary>
        /// 插入调入单明细表
        /// </summary>
        /// <param name="req">调入单明细实体</param>
        /// <returns>返回受影响的行数</returns>
        public int InsertTransferInDetail(MaTTransferInDetailReq req)
        {
            StringBuilder sbSql = new StringBuilder();

            // Same positional rule as the master insert: FlowId through SalePrice must line up
            // with the VALUES list and with pars.
            sbSql.Append("INSERT INTO ma_t_transfer_in_detail(FlowId,[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OriginalPrice],[OriginalQty],[ActuralPrice],[ActuralQty],[SubAmt],[OldFlowId],[ProductDate],[SalePrice])\r\n                 VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OriginalPrice,@OriginalQty,@ActuralPrice,@ActuralQty,@SubAmt,@OldFlowId,@ProductDate,@SalePrice)");

            // FlowId and the factor, price, quantity, amount and sale-price fields default to "0".
            // OldFlowId and the text keys default to "", and ProductDate defaults to null when
            // blank. All are sent as VarChar.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemSubno",Value=string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitNo",Value=string.IsNullOrWhiteSpace(req.UnitNo)?"":req.UnitNo},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitFactor",Value=string.IsNullOrWhiteSpace(req.UnitFactor)?"0":req.UnitFactor},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OriginalPrice",Value=string.IsNullOrWhiteSpace(req.OriginalPrice)?"0":req.OriginalPrice},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OriginalQty",Value=string.IsNullOrWhiteSpace(req.OriginalQty)?"0":req.OriginalQty},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ActuralPrice",Value=string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":req.ActuralPrice},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ActuralQty",Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SubAmt",Value=string.IsNullOrWhiteSpace(req.SubAmt)?"0":req.SubAmt},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldFlowId",Value=string.IsNullOrWhiteSpace(req.OldFlowId)?"":req.OldFlowId},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ProductDate",Value=string.IsNullOrWhiteSpace(req.ProductDate)?null:req.ProductDate},
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SalePrice",Value=string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice}
            };

            // Runs with the same flags as InsertTransferInMaster: inline text, useTran true and
            // isLogSql false.
            return this.ExecuteNonQuery(sbSql.ToString(), pars, isSqlText: true, useTran: true, isLogSql: false);
        }
        /// <summary>
        /// 审批调出单
        /// </summary>
        /// <param name="sheetNo">调拨单号</param>
        /// <returns></returns>
        public List<MaPrInsertTransferOutResp> InsertTransferOut(string sheetNo)
        {
            // A blank sheet number becomes "", the same as in InsertTransferIn.
            DbPars[] pars = new DbPars[]{
                new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo}
            };

            // Like InsertTransferIn, this returns typed rows through QueryData rather than an
            // affected-row count.
            return QueryData<MaPrInsertTransferOutResp>("ma_pr_insert_transfer_out", pars);
        }
        #endregion
    }
}
