/*
 * Wraps stored procedures and parameterized SQL for sales reports, model price-adjustment sheets,
 * bill sharing and order results. Nearly every method follows the same path: it turns its
 * arguments into a DbPars array and hands it to the inherited QueryData or ExecuteNonQuery
 * helpers. Blank or null text usually becomes an empty string, "0" for numeric detail columns, or
 * null for dates. Some report procedures get extra parameters only when _sysLogChannel.productCode
 * matches certain product series. The price-adjustment master, detail and branch rows are linked
 * only by the SheetNo value each insert writes, and approval and the procedure-based calls
 * identify the sheet by that number alone.
 */
using Selrolio.Lib;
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
    /// 销售
    /// </summary>
    public partial class SalesDI : BaseDI
    {
        /// <summary>
        /// 报表 - 商品资料
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public DataSet ReportIteminfo(string itemId, string branchId, string barCode)
        {
            // Each blank or whitespace-only argument becomes an empty string, so the procedure
            // always gets all three parameters and never a null value.
            DbPars[] pars ={ new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@ItemId", Value=string.IsNullOrWhiteSpace(itemId) ? "" :itemId},
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@barcode", Value=string.IsNullOrWhiteSpace(barCode) ? "" :barCode},
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(branchId) ? "" :branchId }
                           };

            // The non-generic QueryData returns a raw DataSet, so the caller reads the result
            // tables and columns by position or name.
            return QueryData("ma_pr_report_iteminfo", pars);
        }

        /// <summary>
        /// 报表 - 商品明细帐
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="operId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<MaPrReportItemspecResp> ReportItemspec(string itemId,string operId,string branchId)
        {
            // The list is built the same way as the array above but is turned into an array only
            // at the call, so it could be extended first, as the next two reports do.
            var pars = new List<DbPars>{
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@ItemId", Value=string.IsNullOrWhiteSpace(itemId) ? "" :itemId },
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId) ? "" :operId }
                                ,new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@BranchId", Value=string.IsNullOrWhiteSpace(branchId) ? "" :branchId }
                           };

            // The generic overload maps rows to MaPrReportItemspecResp. The three trailing flags
            // are passed the same way by every typed report call in this file.
            return QueryData<MaPrReportItemspecResp>("ma_pr_report_itemspec", pars.ToArray(),false,true,false);
        }

        /// <summary>
        /// 报表 - 分门店销售明细
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="operId"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public List<MaPrReportItemstockBranchResp> ReportItemstockBranch(string itemId, string operId, string barcode)
        {
            // These two parameters are always sent, with blanks turned into empty strings.
            var pars = new List<DbPars>{
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@ItemId", Value=string.IsNullOrWhiteSpace(itemId) ? "" :itemId },
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId) ? "" :operId }
                           };

            // The barcode parameter exists only for the YS_ZY product series. For every other
            // product code the procedure is called with just ItemId and OperId.
            if(ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode))
            {
                // Unlike the base parameters, barcode is passed as given, so a null or blank value
                // is not replaced by an empty string.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Barcode", Value = barcode });
            }

            // The number of parameters sent depends on the product code, so the procedure for each
            // product must accept exactly the set built above.
            return QueryData<MaPrReportItemstockBranchResp>("ma_pr_report_itemstock_branch", pars.ToArray(), false, true, false);
        }

        /// <summary>
        /// 报表 - 进存销帐 
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <param name="itemClsId"></param>　
        /// <param name="supNo"></param>　
        /// <param name="itemIdTemp"></param>　
        /// <param name="pageSize"></param>　
        /// <param name="barcode"></param>　
        /// <param name="itemBrand"></param>　
        /// <param name="status"></param>　
        /// <param name="computer"></param>　
        /// <param name="stockQty"></param>　
        /// <returns></returns>
        public List<MaPrReportItemstockResp> ReportItemstock(string itemId, string branchId, string itemClsId, string supNo, string itemIdTemp, string pageSize, string barcode,string itemBrand,string status,string computer, string stockQty)
        {
            // The three base filters are always sent and normalised to empty strings. Every
            // parameter added below is passed through unchanged.
            var pars = new List<DbPars>{
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@ItemId", Value=string.IsNullOrWhiteSpace(itemId) ? "" :itemId},
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@branchId", Value=string.IsNullOrWhiteSpace(branchId) ? "" :branchId},
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@ItemClsId", Value=string.IsNullOrWhiteSpace(itemClsId) ? "" :itemClsId }
                             };

            // The supplier, temporary item, page size and barcode filters are added for the YS_ZY
            // series and for every WX series product.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                // The four values here are taken straight from the arguments, so null may reach
                // the procedure.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SupNo", Value = supNo });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemIdTemp", Value = itemIdTemp });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PageSize", Value = pageSize });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Barcode", Value = barcode });
            }
            

            // Wrapping both the list and the code in commas turns Contains into an exact-member
            // test. For example, code "2" becomes ",2," and matches, while "7" becomes ",7," and
            // does not. Without the commas, "2" would also match inside "27" or "29".
            if(",2,27,5,24,21,4,29,19,15,".Contains(","+ _sysLogChannel.productCode + ","))
            {
                // The brand, status, computer and stock-quantity filters are sent only for the
                // product codes listed above. This check is separate from the series check above,
                // so both groups or either one may be added.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemBrand", Value = itemBrand });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Status", Value = status }); 
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Computer", Value = computer });
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@StockQty", Value = stockQty });
            }

            // The parameter list is built in a fixed order: base filters, series filters, then
            // code-list filters. It is sent as one array.
            return QueryData<MaPrReportItemstockResp>("ma_pr_report_itemstock", pars.ToArray(), false, true, false);
        }

        /// <summary>
        /// 报表 - 报表组
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetReportGroupSet(MaPrReportGroupSetReq req)
        {
            // A null OperId becomes an empty string. Whitespace is kept here, unlike the
            // IsNullOrWhiteSpace checks used elsewhere.
            DbPars[] pars ={ 
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@operid",Value=req.OperId ?? ""}
                           };

            // Returns the report groups for the operator as a raw DataSet.
            return QueryData("ma_pr_get_grant_report", pars);           
        }

        /// <summary>
        /// 报表 - 报表过滤条件
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetReportGroupCondition(MaPrReportGroupConditionReq req)
        {
            // Only null is replaced by an empty string here. A whitespace-only group or report
            // name is passed as it is.
            DbPars[] pars = {
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@reportgroupname", Value=req.ReportGroupName ?? ""},
                                 new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@reportname", Value=req.ReportName ?? ""}
                           };

            // The condition set for a group and report pair is returned as a DataSet, which the
            // caller turns into the parameters it later passes to GetReportGroupDataCommon.
            return QueryData("ma_pr_get_report_condition", pars);           
        }

        /// <summary>
        /// 不参数数量 报表 - 报表数据
        /// </summary>
        /// <param name="proName">表名</param>
        /// <param name="dbPars">参数</param>
        /// <returns></returns>
        public DataSet GetReportGroupDataCommon(string proName, DbPars[] dbPars)
        {
          // No checks or normalisation happen here. The caller must supply the procedure name and
          // a parameter array that matches that procedure exactly.
          return QueryData(proName, dbPars);           
        }

        

        #region 数据采集 - 机型调价
        /// <summary>
        /// 获取机型调价指导店列表
        /// </summary>
        /// <param name="SheetNo">单号</param>
        /// <returns></returns>
        public List<MaPrGetPriceadjustmentBranchListResp> GetPriceadjustmentBranchList(string SheetNo)
        {
            // A blank sheet number becomes an empty string, so the procedure still runs and
            // returns whatever rows match an empty number.
            DbPars[] pars = { new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetNo", Value = string.IsNullOrWhiteSpace(SheetNo) ? "" : SheetNo },
                              };

            // Each row maps to MaPrGetPriceadjustmentBranchListResp. This uses the two-argument
            // overload, unlike the report methods above.
            return QueryData<MaPrGetPriceadjustmentBranchListResp>("ma_pr_get_priceadjustment_branch_list", pars);
        }

        /// <summary>
        /// 获取机型调价单信息
        /// </summary>
        /// <param name="SheetNo">单号</param>
        /// <returns></returns>
        public List<MaPrGetPriceadjustmentInfoResp> GetPriceadjustmentInfo(string SheetNo)
        {
            // The parameter is named @sheet_no here, while the branch list uses @SheetNo. Each
            // name must match the parameter declared by its own procedure.
            DbPars[] pars ={
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(SheetNo) ? "" :SheetNo}
                           };

            // Returns the sheet information rows as MaPrGetPriceadjustmentInfoResp objects.
            return QueryData<MaPrGetPriceadjustmentInfoResp>("ma_pr_get_priceadjustment_info", pars);
        }

        /// <summary>
        /// 获取机型调价单
        /// </summary>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="OperId">当前操作人</param>
        /// <returns></returns>
        public List<MaPrGetPriceadjustmentListResp> GetPriceadjustmentList(string BeginDate, string EndDate, string OperId)
        {
            // Blank dates become empty strings, so the procedure receives no date limit in that
            // form. OperId is passed unchanged and may be null.
            DbPars[] pars = { 
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName="@begin_date", Value=string.IsNullOrWhiteSpace(BeginDate) ? "" :BeginDate },
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size= 500, ParameterName="@end_date",Value=string.IsNullOrWhiteSpace(EndDate) ? "" :EndDate },
                                new DbPars{ SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName="@OperId",Value= OperId }
                            };

            // Rows map to MaPrGetPriceadjustmentListResp, one object per sheet returned for the
            // date range and operator.
            return QueryData<MaPrGetPriceadjustmentListResp>("ma_pr_get_priceadjustment_list", pars);
        }

        /// <summary>
        /// 生成机型调价单
        /// </summary>
        /// <param name="sheetNo">单号</param>
        /// <returns></returns>
        public List<MaPrInsertPriceadjustmentResp> InsertPriceadjustment(string sheetNo)
        {
            // Only the sheet number is sent. Whatever the procedure creates or returns is driven
            // from that number alone.
            DbPars[] pars ={ 
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheetNo) ? "" :sheetNo }
                           };

            // Although the name suggests an insert, this runs through QueryData and returns the
            // procedure's result rows as MaPrInsertPriceadjustmentResp.
            return QueryData<MaPrInsertPriceadjustmentResp>("ma_pr_insert_priceadjustment", pars);
        }

        /// <summary>
        /// 添加机型调价单主表
        /// </summary>
        /// <param name="req">请求列表</param>
        /// <returns></returns>
        public int InsertPriceadjustmentMaster(MaTPriceadjustmentMasterReq req)
        {
            // The statement is plain parameterised SQL text. Values never go into the string and
            // are bound through the array below.
            StringBuilder sql = new StringBuilder();
            // Seven columns are filled from seven parameters, and each column's position must line
            // up with its parameter name in VALUES.
            sql.Append(@"INSERT INTO ma_t_priceadjustment_master([SheetNo],[Branch],[OperId],[OperDate],ExecuteDate,[Memo],[UpFlag])
                     VALUES(@SheetNo,@Branch,@OperId,@OperDate,@ExecuteDate,@Memo,@UpFlag)");

            // Text fields turn blanks into empty strings. Both date fields below turn blanks into
            // null instead.
            DbPars[] pars ={ 
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo) ? "" :req.SheetNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Branch",Value=string.IsNullOrWhiteSpace(req.Branch) ? "" :req.Branch},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(req.OperId) ? "" :req.OperId},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperDate",Value=string.IsNullOrWhiteSpace(req.OperDate) ? null :req.OperDate},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ExecuteDate",Value=string.IsNullOrWhiteSpace(req.ExecuteDate) ? null :req.ExecuteDate},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo) ? "" :req.Memo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UpFlag",Value=string.IsNullOrWhiteSpace(req.UpFlag) ? "" :req.UpFlag},
                               
                           };

            // Returns the helper's integer result for the single-row insert. The trailing true is
            // also passed to every other text-SQL call in this file.
            return ExecuteNonQuery(sql.ToString(), pars, true);
        }

        /// <summary>
        /// 添加机型调价单详细表
        /// </summary>
        public int InsertPriceadjustmentDetail(MaTPriceadjustmentDetailReq req)
        {
            // The detail row holds the item, its unit and factor, and an old and new pair for each
            // of six prices: purchase, retail, sales, three VIP levels and delivery.
            StringBuilder sql = new StringBuilder();
            sql.Append(@"INSERT INTO ma_t_priceadjustment_detail([FlowId],[SheetNo],[ItemId],[ItemSubno],[UnitNo],[UnitFactor],[OldPurchasePrice],[NewPurchasePrice],[OldRetailPrice],
                            [NewRetailPrice],[OldSalesPrice],[NewSalesPrice],[OldVipPrice],[NewVipPrice],[OldVipPrice2],[NewVipPrice2],[OldVipPrice3],[NewVipPrice3],[OldDeliveryPrice],[NewDeliveryPrice])
                     VALUES(@FlowId,@SheetNo,@ItemId,@ItemSubno,@UnitNo,@UnitFactor,@OldPurchasePrice,@NewPurchasePrice,@OldRetailPrice,@NewRetailPrice,@OldSalesPrice,@NewSalesPrice,@OldVipPrice,
                            @NewVipPrice,@OldVipPrice2,@NewVipPrice2,@OldVipPrice3,@NewVipPrice3,@OldDeliveryPrice,@NewDeliveryPrice)");

            // FlowId, UnitFactor and every price default to "0" when blank, so the numeric columns
            // get zero rather than empty text. Identifier fields default to an empty string. All
            // values are sent as VarChar, so the database converts the numbers.
            DbPars[] pars ={       
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@FlowId",Value=string.IsNullOrWhiteSpace(req.FlowId) ? "0" :req.FlowId},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo) ? "" :req.SheetNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemId",Value=string.IsNullOrWhiteSpace(req.ItemId) ? "" :req.ItemId},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@ItemSubno",Value=string.IsNullOrWhiteSpace(req.ItemSubno) ? "" :req.ItemSubno},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitNo",Value=string.IsNullOrWhiteSpace(req.UnitNo) ? "" :req.UnitNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@UnitFactor",Value=string.IsNullOrWhiteSpace(req.UnitFactor) ? "0" :req.UnitFactor},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldPurchasePrice",Value=string.IsNullOrWhiteSpace(req.OldPurchasePrice) ? "0" :req.OldPurchasePrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewPurchasePrice",Value=string.IsNullOrWhiteSpace(req.NewPurchasePrice) ? "0" :req.NewPurchasePrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldRetailPrice",Value=string.IsNullOrWhiteSpace(req.OldRetailPrice) ? "0" :req.OldRetailPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewRetailPrice",Value=string.IsNullOrWhiteSpace(req.NewRetailPrice) ? "0" :req.NewRetailPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldSalesPrice",Value=string.IsNullOrWhiteSpace(req.OldSalesPrice) ? "0" :req.OldSalesPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewSalesPrice",Value=string.IsNullOrWhiteSpace(req.NewSalesPrice) ? "0" :req.NewSalesPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldVipPrice",Value=string.IsNullOrWhiteSpace(req.OldVipPrice) ? "0" :req.OldVipPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewVipPrice",Value=string.IsNullOrWhiteSpace(req.NewVipPrice) ? "0" :req.NewVipPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldVipPrice2",Value=string.IsNullOrWhiteSpace(req.OldVipPrice2) ? "0" :req.OldVipPrice2},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewVipPrice2",Value=string.IsNullOrWhiteSpace(req.NewVipPrice2) ? "0" :req.NewVipPrice2},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldVipPrice3",Value=string.IsNullOrWhiteSpace(req.OldVipPrice3) ? "0" :req.OldVipPrice3},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewVipPrice3",Value=string.IsNullOrWhiteSpace(req.NewVipPrice3) ? "0" :req.NewVipPrice3},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OldDeliveryPrice",Value=string.IsNullOrWhiteSpace(req.OldDeliveryPrice) ? "0" :req.OldDeliveryPrice},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@NewDeliveryPrice",Value=string.IsNullOrWhiteSpace(req.NewDeliveryPrice) ? "0" :req.NewDeliveryPrice}
                           };

            // Only one detail row is inserted per call, so a sheet with several items calls this
            // once per item with the same SheetNo.
            return ExecuteNonQuery(sql.ToString(), pars, true);
        }

        /// <summary>
        /// 添加机型调价单门店详细表
        /// </summary>
        public int InsertPriceadjustmentBranch(MaTPriceadjustmentBranchReq req)
        {
            // Each call links one branch to a sheet. A sheet sent to several branches needs one
            // call per branch.
            StringBuilder sql = new StringBuilder();
            // The two concatenated pieces join with no space. The statement still parses because
            // the closing parenthesis ends the column list before VALUES.
            sql.Append("INSERT INTO ma_t_priceadjustment_branch([SheetNo],[BranchId])" + "VALUES(@SheetNo,@BranchId)");

            // Blank identifiers become empty strings, so a row can be written with an empty
            // SheetNo or BranchId.
            DbPars[] pars ={
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(req.SheetNo) ? "" :req.SheetNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@BranchId",Value=string.IsNullOrWhiteSpace(req.BranchId) ? "" :req.BranchId}
                               
                           };

            // Runs the text insert and returns the helper's integer result.
            return ExecuteNonQuery(sql.ToString(), pars, true);
        }

        /// <summary>
        /// 机型调价单 - 审批
        /// </summary>
        /// <param name="operId">操作人</param>
        /// <param name="sheetNo">单号</param>
        /// <returns></returns>
        public int ApprovePriceadjustment(string operId, string sheetNo)
        {
            // Both values are normalised to empty strings, and the same array is used in either
            // branch below.
            DbPars[] pars ={ 
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId) ? "" :operId},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SheetNo",Value=string.IsNullOrWhiteSpace(sheetNo) ? "" :sheetNo}
                           };

            // The YS_ZY series and product code "9" take one path, and every other code takes the
            // other. Only the last argument to ExecuteNonQuery differs.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                // Here the third argument is false and a procedure name is passed, whereas the
                // text statements above use true.
                return ExecuteNonQuery("ma_pr_approve_priceadjustment", pars, false, true);
            }
            else
            {
                return ExecuteNonQuery("ma_pr_approve_priceadjustment", pars, false, false);
            }
        }
        #endregion


        /// <summary>
        /// Returns the bill-share data for a sheet as a raw DataSet.
        /// </summary>
        public DataSet GetBillShare(string SheetNo)
        {
            // Unlike most methods here, SheetNo is passed as given, so a null or blank value is
            // not replaced by an empty string.
            DbPars[] pars = {
                             new DbPars{ SqlDbType=SqlDbType.VarChar, Size=500,ParameterName="@sheet_no",Value=SheetNo}
                           };
            return QueryData("ma_pr_billshare", pars);
        }


        
        #region 订单结果

        /// <summary>
        /// 删除订单结果表
        /// </summary>
        /// <returns></returns>
        public int DeleteOrderResult(string sheet_no)
        {
            // Removes every result row for the sheet. Calling it before InsertOrderResult keeps at
            // most the rows written after the delete for that sheet.
            string sql = "delete from ma_t_order_result where SheetNo=@sheet_no";
            // The parameter size is 50 here, while InsertOrderResult declares 255 for the same
            // column.
            DbPars[] pars = { 
                                new DbPars{ SqlDbType=SqlDbType.VarChar,Size=50,ParameterName="@sheet_no",Value=sheet_no},
                           };
            return ExecuteNonQuery(sql, pars, true);

        }

        /// <summary>
        /// 新增订单结果表
        /// </summary>
        /// <param name="req">请求实体</param>
        /// <returns></returns>
        public int InsertOrderResult(PosTOrderResultResp req)
        {
            // The columns match, by name, the output parameters that InsertSaleRe reads from
            // ma_pr_insert_pos_sale_re: flow number, VIP number, new and total points, return code
            // and message.
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO [ma_t_order_result]([SheetNo],[FlowNo],[VipNo],[NewJf],[TotalJf],[Ret],[Msg])");
            // The two appended pieces join as ")values" with no space. This still parses because
            // the column list is closed first.
            sql.Append("values (@SheetNo,@FlowNo,@VipNo,@NewJf, @TotalJf, @Ret,@Msg)");

            // Every field is passed as given, with no blank handling, so null values go to the
            // helper unchanged.
            DbPars[] pars ={  
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@SheetNo",Value=req.SheetNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@FlowNo",Value=req.FlowNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@VipNo",Value=req.VipNo},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@NewJf",Value=req.NewJf},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@TotalJf",Value=req.TotalJf},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@Ret",Value=req.Ret},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Size=255,ParameterName="@Msg",Value=req.Msg}
                          };

            return ExecuteNonQuery(sql.ToString(), pars, true);
        }

        /// <summary>
        /// 走存储过程新增寄存表数据
        /// </summary>
        /// <returns></returns>
        public void InsertSaleRe(string sheet_no, ref object[] obj)
        {
            // Only sheet_no is an input, and it has no Size set. The six output parameters each
            // allow 255 characters and are filled by the procedure.
            DbPars[] pars ={ 
                               new DbPars{ SqlDbType=SqlDbType.VarChar,ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(sheet_no) ? "" :sheet_no},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@flow_no"},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@vip_no"},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@new_jf"},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@total_jf"},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@ret"},
                               new DbPars{ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@msg"}
                           };
            // This bypasses the base helpers and calls _dbDataSourceHelper directly with the
            // current customer connection string as a stored procedure. Because obj is passed to
            // an out parameter, any array the caller supplied is replaced by what the helper
            // assigns.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_pos_sale_re", out obj, pars, CommandType.StoredProcedure, null);
        }

        #endregion
    }
}
