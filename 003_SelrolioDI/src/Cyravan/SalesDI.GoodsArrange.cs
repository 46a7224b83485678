/*
 * Writes goods-arrangement and purchase-check rows with parameterized INSERT statements, and runs
 * named database routines that build purchase orders, goods-arrangement differences, return plans
 * and ticket payments from a sheet number. Row inserts go through ExecuteNonQuery and return its
 * int result. The routine calls go through QueryData, which maps result rows to typed lists or,
 * for the payment call, returns a DataSet. The ItemFacing master and detail inserts write *_Temp
 * tables with a SheetNo column, and a sheet number is also what ma_pr_insert_ItemFacing and
 * ma_pr_insert_ItemReturnPlan receive as @sheet_no. Most blank inputs are replaced before binding,
 * with "0" for quantity and amount fields and "" for text fields.
 */
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        /// <summary>
        /// 订货单商品明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertPurchaseACBillDetail(Model.Erp.Cyravan.ma_t_check_supsheet_detail req)
        {
            // The column list and the VALUES list are matched by position, so a new column needs
            // an entry in both lists plus a DbPars entry whose ParameterName matches.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"INSERT INTO ma_t_check_supsheet_detail([FlowId],[SheetNo],[ItemNo],[ItemSubno],[UnitNo],[OriginalPrice],[OriginalQty],[OrigSaleAmount],[ActuralPrice],[ActuralQty],[SaleAmount])
                 VALUES(@FlowId,@SheetNo,@ItemNo,@ItemSubno,@UnitNo,@OriginalPrice,@OriginalQty,@OrigSaleAmount,@ActuralPrice,@ActuralQty,@SaleAmount)");

            // Blank or whitespace FlowId, price, quantity and amount values are sent as "0", so an
            // OriginalQty of "  " binds as "0". SheetNo, ItemNo, ItemSubno and UnitNo are bound
            // without any default. Unlike the other methods here, these parameters set no
            // SqlDbType or Size.
            List<DbPars> pars = new List<DbPars>()
            {
                new DbPars(){ParameterName="@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId},
                new DbPars(){ParameterName="@SheetNo",Value=req.SheetNo},
                new DbPars(){ParameterName="@ItemNo",Value=req.ItemNo},
                new DbPars(){ParameterName="@ItemSubno",Value=req.ItemSubno},
                new DbPars(){ParameterName="@UnitNo",Value=req.UnitNo},
                new DbPars(){ParameterName="@OriginalPrice",Value=string.IsNullOrWhiteSpace(req.OriginalPrice)?"0":req.OriginalPrice},
                new DbPars(){ParameterName="@OriginalQty",Value=string.IsNullOrWhiteSpace(req.OriginalQty)?"0":req.OriginalQty},
                new DbPars(){ParameterName="@OrigSaleAmount",Value=string.IsNullOrWhiteSpace(req.OrigSaleAmount)?"0":req.OrigSaleAmount},
                new DbPars(){ParameterName="@ActuralPrice",Value=string.IsNullOrWhiteSpace(req.ActuralPrice)?"0":req.ActuralPrice},
                new DbPars(){ParameterName="@ActuralQty",Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty},
                new DbPars(){ParameterName="@SaleAmount",Value=string.IsNullOrWhiteSpace(req.SaleAmount)?"0":req.SaleAmount},
            };

            // Returns whatever ExecuteNonQuery returns for this single INSERT, using the same flag
            // arguments as the other inserts in this file.
            return ExecuteNonQuery(strSql.ToString(), pars.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 生成最优采购单
        /// </summary>
        /// <param name="SheetNo"></param>
        /// <returns></returns>
        public List<MaPrInsertPurchaseOrderResp> PushPurchaseACBill(string SheetNo)
        {
            // The sheet number is bound unchanged, with none of the blank-to-empty defaulting used
            // by the methods below.
            DbPars[] prs = new DbPars[]{
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=SheetNo},
            };

            // Result rows of ma_pr_insert_bestpurchase_acbill are mapped to
            // MaPrInsertPurchaseOrderResp, using the same flags as the other list-returning
            // routine calls here.
            return QueryData<MaPrInsertPurchaseOrderResp>("ma_pr_insert_bestpurchase_acbill", prs, false, true, false, false);
        }

        /// <summary>
        /// 门店理货
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertGoodsArrangeMaster(MaTItemFacingMasterReq req)
        {
            StringBuilder strSql = new StringBuilder();
            // Every master row inserted here gets UpFlag '0' from the SQL text itself.
            strSql.Append(@"INSERT INTO ma_t_ItemFacing_Master_Temp([SheetNo],[BranchId],[OperId],[OperDate],[UpFlag])
                        VALUES(@SheetNo,@BranchId,@OperId,@OperDate,'0')");
            // Blank SheetNo, BranchId and OperId become "". A blank OperDate becomes null instead,
            // so an empty string is never bound for the date.
            DbPars[] pars = new DbPars[]{
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId},
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate},
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag)?"0":req.UpFlag}
            };

            // The master row holds sheet, branch, operator and date. Per-item rows go through
            // InsertGoodsArrangeDetail into a table that also carries SheetNo.
            return ExecuteNonQuery(strSql.ToString(), pars, true, false, true, false);
        }

        /// <summary>
        /// 理货明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertGoodsArrangeDetail(MaTItemFacingDetailReq req)
        {
            StringBuilder strSql = new StringBuilder();
            // As in the other inserts, columns and VALUES are matched by position, so both lists
            // and the parameter list must change together.
            strSql.Append(@"INSERT INTO ma_t_ItemFacing_Detail_Temp (FlowId,[SheetNo],[ItemId],[ItemSubNo],[Facing],[LayerNo],[Deep],[MinStockQty],[MaxStockQty],[StockQty],[SysStockQty],[BalanceQty],[ReturnQty])
                        VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubNo,@Facing,@LayerNo,@Deep,@MinStockQty,@MaxStockQty,@StockQty,@SysStockQty,@BalanceQty,@ReturnQty)");
            // Identifier fields default to "" and every layout or quantity field defaults to "0".
            // For example, a detail with Facing "3" and a blank Deep binds Facing "3" and Deep
            // "0". All values reach the server as VarChar(500) text.
            List<DbPars> pars = new List<DbPars>(){
               new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId)?"0":req.FlowId},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemSubNo",Value=string.IsNullOrWhiteSpace(req.ItemSubNo)?"":req.ItemSubNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Facing",Value=string.IsNullOrWhiteSpace(req.Facing)?"0":req.Facing},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@LayerNo",Value=string.IsNullOrWhiteSpace(req.LayerNo)?"0":req.LayerNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Deep",Value=string.IsNullOrWhiteSpace(req.Deep)?"0":req.Deep},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@MinStockQty",Value=string.IsNullOrWhiteSpace(req.MinStockQty)?"0":req.MinStockQty},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@MaxStockQty",Value=string.IsNullOrWhiteSpace(req.MaxStockQty)?"0":req.MaxStockQty},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@StockQty",Value=string.IsNullOrWhiteSpace(req.StockQty)?"0":req.StockQty},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SysStockQty",Value=string.IsNullOrWhiteSpace(req.SysStockQty)?"0":req.SysStockQty},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BalanceQty",Value=string.IsNullOrWhiteSpace(req.BalanceQty)?"0":req.BalanceQty},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ReturnQty",Value=string.IsNullOrWhiteSpace(req.ReturnQty)?"0":req.ReturnQty}
            };

            // Each call inserts one detail row, so a sheet with several items takes one call per
            // item.
            return ExecuteNonQuery(strSql.ToString(), pars.ToArray(), true, false, true, false);
        }

        /// <summary>
        /// 生成理货差异
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<InsertGoodsArrangeResp> InsertGoodsArrange(string sheetNo)
        {
            // The parameter name here is @sheet_no, not @SheetNo, and it must match the routine's
            // own parameter name for the value to bind.
            DbPars[] prs = new DbPars[]{
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo},
            };

            // Runs ma_pr_insert_ItemFacing for the given sheet number, the same kind of value
            // stored as SheetNo in the ItemFacing temp tables above, and maps its rows to
            // InsertGoodsArrangeResp.
            return QueryData<InsertGoodsArrangeResp>("ma_pr_insert_ItemFacing", prs, false, true, false, false);
        }


        /// <summary>
        /// 生成退货计划
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public List<InsertPurchaseOrderPlanResp> InsertReturnPlan(string sheetNo)
        {
            // Built the same way as in InsertGoodsArrange, with a blank sheet number becoming an
            // empty string.
            DbPars[] prs = new DbPars[]{
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo},
            };

            // Result rows are mapped to InsertPurchaseOrderPlanResp, the purchase-plan response
            // type, rather than to a type specific to returns.
            return QueryData<InsertPurchaseOrderPlanResp>("ma_pr_insert_ItemReturnPlan", prs, false, true, false, false);
        }


        /// <summary>
        /// 门店售票支付成功
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="payWay"></param>
        /// <param name="payAmount"></param>
        /// <param name="xddNo"></param>
        /// <param name="appNo"></param>
        /// <returns></returns>
        public DataSet MPYouPiPayTicket(string sheetNo, string payWay, string payAmount, string xddNo, string appNo)
        {
            // All five values, including PayAmount, default to "" when blank. PayAmount does not
            // get the "0" default that the amounts in the inserts above get.
            DbPars[] prs = new DbPars[]{
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PayWay",Value=string.IsNullOrWhiteSpace(payWay)?"":payWay},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PayAmount",Value=string.IsNullOrWhiteSpace(payAmount)?"":payAmount},
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@XddNo",Value=string.IsNullOrWhiteSpace(xddNo)?"":xddNo},               
                new DbPars(){SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@AppNo",Value=string.IsNullOrWhiteSpace(appNo)?"":appNo},
            };

            // This QueryData overload takes no type argument and four flags, and the method hands
            // the whole DataSet to the caller, so every result table the payment routine returns
            // stays available.
            return QueryData("ma_pr_insert_saleticket_pay_weixin", prs.ToArray(), false, true, false);
        }
    }
}
