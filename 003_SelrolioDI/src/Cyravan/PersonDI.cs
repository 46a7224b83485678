/*
 * Wraps the stored-procedure and SQL calls for customers, suppliers, operators, cashier machines,
 * counters and members. Each method turns its arguments or request object into a DbPars array and
 * passes it to the inherited QueryData, ExecuteScalar or ExecuteNonQuery helpers, or to
 * _dbDataSourceHelper directly. For many procedures the parameter list depends on
 * _sysLogChannel.productCode, so one procedure name can be called with different arguments per
 * product. Member payment, refund, deposit and points deduction all go through one generic
 * transaction routine. That routine opens a transaction on the current store connection and, for
 * some sub-branch setups, a second one on a head-office database described by ma_pr_get_zb_dbset.
 * It runs a per-request procedure delegate on each transaction and commits or rolls back both
 * according to the status slot each call returns.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Selrolio.DI.Cyravan
{
    /// <summary>
    /// Relies on the inherited _sysLogChannel, _dbDataSourceHelper and _currCustConStr members and
    /// on the base query helpers; the class keeps no state of its own beyond these.
    /// </summary>
    public class PersonDI : BaseDI
    {
        /// <summary>
        /// The channel given to the base constructor is where every productCode branch below reads
        /// its code from, and is also the target for SysLogHelper logging.
        /// </summary>
        public PersonDI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {

        }


        /// <summary>
        /// 同步客户（主表maCustomer）信息
        /// </summary>
        /// <param name="rowVersion"></param>
        /// <returns></returns>
        public DataSet GetCustomerList(string rowVersion)
        {
            // A null or whitespace rowVersion is sent as an empty string, so the procedure always
            // receives a non-null @row_version; for example "  " becomes "".
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion}
            };
            // The procedure's result comes back as a raw DataSet without being mapped to a model
            // type, so the caller reads tables and columns by name.
            return QueryData("ma_pr_get_customer_list", pars);
        }

        /// <summary>
        /// 查询客户信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetCustomerListQuery(MaPrGetCustomerListQueryReq req)
        {
            // RowVersion is passed as given here, without the blank-to-empty handling that
            // GetCustomerList applies to the same parameter.
            var pars = new List<DbPars>{
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=req.RowVersion }
            };
            // @OperId is added for every product except those matched by IsYS_ZYSerie and code
            // "9". GetSupplierListQuery uses the opposite of this same test to decide whether to
            // send @QueryType.
            if (!ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "9")
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = req.OperId });
            }

            return QueryData("ma_pr_get_customer_list_query", pars.ToArray());
        }

        /// <summary>
        /// 查询会员单位的会员价分类
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<MaPrGetCustomerPifaPriceClassListResp> GetCustomerPifaPriceClassList(MaPrGetCustomerPifaPriceClassListReq req)
        {
            // The request argument is not read. The procedure is called with no parameters and its
            // rows are mapped to MaPrGetCustomerPifaPriceClassListResp.
            return QueryData<MaPrGetCustomerPifaPriceClassListResp>("ma_pr_get_customer_PifaPriceClass_list", null);
        }

        /// <summary>
        /// 修改单位信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string UpdateCustomerInfo(MaPrUpdateCustomerInfoReq req)
        {
            // Blank optional fields are filled in: PifaPriceDiscount and Status default to "0",
            // and LinkMan, Tel, Fax, Pystr, OrderMan, RegionNo and Memo default to "". CustId,
            // CustName, PifaPriceClass, Address, Zip and CreditAmt are passed exactly as supplied.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CustId",Value=req.CustId},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CustName",Value=req.CustName},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PifaPriceClass",Value=req.PifaPriceClass},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@PifaPriceDiscount",Value=string.IsNullOrWhiteSpace(req.PifaPriceDiscount)?"0":req.PifaPriceDiscount},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Address",Value=req.Address},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Zip",Value=req.Zip},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Linkman",Value=string.IsNullOrWhiteSpace(req.LinkMan)?"":req.LinkMan},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Tel",Value=string.IsNullOrWhiteSpace(req.Tel)?"":req.Tel},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Fax",Value=string.IsNullOrWhiteSpace(req.Fax)?"":req.Fax},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Pystr",Value=string.IsNullOrWhiteSpace(req.Pystr)?"":req.Pystr},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@RegionNo",Value=string.IsNullOrWhiteSpace(req.RegionNo)?"":req.RegionNo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Status",Value=string.IsNullOrWhiteSpace(req.Status)?"0":req.Status},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@CreditAmt",Value=req.CreditAmt}
            };

            // The method's string result is whatever ExecuteScalar<string> reads back from the
            // update procedure; it is handed to the caller unchanged.
            return ExecuteScalar<string>("ma_pr_update_customer_info", pars);
        }


        /// <summary>
        /// 获取供应商主信息
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public DataSet GetSupList(string operId)
        {
            // A blank operId becomes "", so the procedure gets an empty filter value instead of
            // null.
            var pars = new DbPars[]{
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(operId)?"":operId}
            };
            return QueryData("ma_pr_get_sup_list", pars);

        }

        /// <summary>
        /// 获取供应商明细
        /// </summary>
        /// <param name="supId"></param>
        /// <returns></returns>
        public DataSet GetSupDetail(string supId)
        {
            // supId gets the same blank-to-empty handling before the detail procedure runs.
            var pars = new DbPars[]{
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@SupId",Value=string.IsNullOrWhiteSpace(supId)?"":supId}
            };
            return QueryData("ma_pr_get_sup_detail", pars);
        }

        /// <summary>
        /// 修改供应商信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet UpdateSupInfo(UpdateSupInfoReq req)
        {
            // Tel is declared with size 200 while the other text fields use 500. Status is the
            // only field sent without blank handling, and DeductAmt defaults to "0" rather than
            // "".
            var pars = new DbPars[]{
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SupId",Value=string.IsNullOrWhiteSpace(req.SupId)?"":req.SupId},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SupName",Value=string.IsNullOrWhiteSpace(req.SupName)?"":req.SupName},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Linkman",Value=string.IsNullOrWhiteSpace(req.Linkman)?"":req.Linkman},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=200,ParameterName="@Tel",Value=string.IsNullOrWhiteSpace(req.Tel)?"":req.Tel},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Address",Value=string.IsNullOrWhiteSpace(req.Address)?"":req.Address},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@RegionNo",Value=string.IsNullOrWhiteSpace(req.RegionNo)?"":req.RegionNo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Status",Value=req.Status},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OrderMan",Value=string.IsNullOrWhiteSpace(req.OrderMan)?"":req.OrderMan},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@SaleWay",Value=string.IsNullOrWhiteSpace(req.SaleWay)?"":req.SaleWay},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@DeductAmt",Value=string.IsNullOrWhiteSpace(req.DeductAmt)?"0":req.DeductAmt},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@Memo",Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo}
            };

            // The update runs through QueryData, so any rows the procedure selects come back to
            // the caller as a DataSet.
            return QueryData("ma_pr_update_sup_info", pars);

        }


        /// <summary>
        /// 供应商信息
        /// </summary>
        /// <param name="rowVersion"></param>
        /// <returns></returns>
        public List<MaPrGetSupplierListResp> GetSupplierList(string rowVersion)
        {
            // Uses the same @row_version handling as GetCustomerList, but maps the rows straight
            // to MaPrGetSupplierListResp.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion}
            };
            return QueryData<MaPrGetSupplierListResp>("ma_pr_get_supplier_list", pars);
        }

        /// <summary>
        /// 获取供应商表
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="queryType"></param>
        /// <param name="sheettype"></param>
        /// <returns></returns>
        public List<MaPrGetSupplierListQueryResp> GetSupplierListQuery(string operId, string queryType, string sheettype)
        {
            // The parameter list grows by product. @OperId is always sent, @SheetType is sent for
            // the codes in the listed set, and @QueryType is sent for IsYS_ZYSerie products and
            // code "9".
            var dbPars = new List<DbPars>{
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace( operId )?"":operId}
            };
            // Both the list and the code are wrapped in commas so that only whole codes match.
            // Code "2" finds ",2,", but code "1" does not match inside ",21,", and an empty code
            // gives ",," which is not in the list.
            if (",2,27,5,24,29,19,21,4,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@SheetType", Value = string.IsNullOrWhiteSpace(sheettype) ? "" : sheettype });
            }
            // This test is separate from the one above, so a product code that meets both gets
            // both @SheetType and @QueryType.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                dbPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@QueryType", Value = string.IsNullOrWhiteSpace(queryType) ? "" : queryType });
            }
            return QueryData<MaPrGetSupplierListQueryResp>("ma_pr_get_supplier_list_query", dbPars.ToArray());
        }

        /// <summary>
        /// 获取操作员信息
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="rowVersion"></param>
        /// <returns></returns>
        public DataSet GetOperatorList(string BranchNo, string rowVersion)
        {
            // Both filters are sent as "" when blank. GetOperatorList2 calls the same procedure
            // with the same two parameters.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(BranchNo)?"":BranchNo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion}
            };
            return QueryData("ma_pr_get_operator_list", pars);

        }


        /// <summary>
        /// 获取操作员列表
        /// </summary>
        /// <param name="BranchNo">门店编号</param>
        /// <param name="rowVersion">rowVersion</param>
        /// <returns></returns>
        public List<MaPrGetOperatorListResp> GetOperatorList2(string BranchNo, string rowVersion)
        {
            // Typed form of GetOperatorList: it calls the same procedure with the same parameters,
            // but maps the rows to MaPrGetOperatorListResp instead of returning a DataSet.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(BranchNo)?"":BranchNo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion}
            };
            return QueryData<MaPrGetOperatorListResp>("ma_pr_get_operator_list", pars);
        }

        /// <summary>
        /// 查询操作员权限列表
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <param name="appVersion"></param>
        /// <returns></returns>
        public List<MaPrGetOperGrantResp> GetOperGrant(string BranchNo, string appVersion, string OperId)
        {
            // BranchNo and OperId are sent as "" when blank. The appVersion argument only matters
            // for the products checked below.
            var pars = new List<DbPars> {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(BranchNo)?"":BranchNo},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@OperId",Value=string.IsNullOrWhiteSpace(OperId)?"":OperId}
            };
            // Only product codes 18 and 32 send @app_version. Because of the comma wrapping, a
            // code such as "8" does not match ",18,".
            if (",18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // A blank appVersion is sent as null rather than "", and unlike the other
                // parameters this one has no Size set.
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@app_version", Value = string.IsNullOrWhiteSpace(appVersion) ? null : appVersion });
            }
            return QueryData<MaPrGetOperGrantResp>("ma_pr_get_oper_grant", pars.ToArray());
        }

        /// <summary>
        /// 查询操作员汇总信息
        /// </summary>
        /// <param name="BranchId">收款员所属门店</param>
        /// <param name="OperDate">结账日期</param>
        /// <param name="OperId">收款员</param>
        /// <returns></returns>
        public DataSet GetOperBatchSum(string BranchId, string OperDate, string OperId)
        {
            // None of the three values goes through blank handling, so nulls reach the procedure
            // as supplied.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@BranchId",Value=BranchId},
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@OperDate",Value=OperDate},
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@OperId",Value=OperId}
            };
            return QueryData("ma_pr_get_oper_batchsum", pars);

        }

        /// <summary>
        /// 获取收银员班结信息
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <param name="showAll">是否获取所有班结信息0否1是</param>
        /// <returns></returns>
        public DataSet GetOperBatchsumCashierList(string BranchId, string OperId, string showAll)
        {
            // Branch and operator are always sent, without blank handling. @ShowAll is only added
            // for some products.
            var pars = new List<DbPars>{
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@BranchId",Value=BranchId},
                new DbPars{SqlDbType=SqlDbType.VarChar, Size=500, ParameterName="@OperId",Value=OperId}
            };
            // Only the listed product codes send @ShowAll, documented as 0 for no and 1 for all
            // shift-close records. For other products the procedure runs with branch and operator
            // alone.
            if (",2,27,5,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@ShowAll", Value = showAll });
            }
            return QueryData("ma_pr_get_oper_batchsum_cashierlist", pars.ToArray());
        }

        /// <summary>
        /// 获取收银机信息
        /// </summary>
        /// <param name="rowVersion"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        public List<MaPrGetCashierResp> GetCashierList(string rowVersion, string branchNo)
        {
            // The parameters are listed row version first and branch second, the reverse of
            // GetOperatorList. Stored-procedure parameters in SqlClient bind by name, so the order
            // of the array does not matter.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@row_version",Value=string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion},
                new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@branch_no",Value=string.IsNullOrWhiteSpace(branchNo)?"":branchNo}
            };
            return QueryData<MaPrGetCashierResp>("ma_pr_get_cashier", pars);

        }

        /// <summary>
        /// 登记收银机
        /// </summary>
        /// <param name="IMEI"></param>
        /// <returns></returns>
        public string RegeditCash(string IMEI)
        {
            // @ss_no carries the IMEI argument unchanged. @cash_no is an output parameter of up to
            // 255 characters whose value the method reads back.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@ss_no",Value=IMEI},
                new DbPars{ SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@cash_no", Value="" }
            };

            // The out argument of ExecuteNonQuery replaces this array, and the method reads its
            // first slot as the cashier-machine number.
            object[] result = new object[1];
            // Runs on the store connection string with a null transaction, so the registration is
            // not part of any surrounding transaction.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_regedit_cash", out result, pars, CommandType.StoredProcedure, null);

            // If the helper returns no array, the method returns "". If it returns an array whose
            // first slot is null, the method returns null, because the ?. operator skips the
            // ToString call.
            if (result != null)
            {
                return result[0]?.ToString();
            }
            return "";
        }

        /// <summary>
        /// 查询会员明细信息
        /// </summary>
        /// <param name="vip_no"></param>
        /// <returns></returns>
        public List<MaPrGetPosVipDetailResp> GetPosVipDetail(string vip_no)
        {
            // @ret and @msg are declared as outputs, but only the mapped result rows are returned;
            // their output values are not read here.
            DbPars[] pars = {
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@vip_no",Value=string.IsNullOrWhiteSpace(vip_no)?"":vip_no},
                new DbPars{SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@ret", Value="" },
                new DbPars{ SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@msg", Value="" }
            };
            return QueryData<MaPrGetPosVipDetailResp>("ma_pr_get_pos_vip_detail", pars);
        }

        /// <summary>
        /// 登记会员信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet InsertVipInfo(InsertVipInfoReq req)
        {
            // These parameters have no Size and none of the fields goes through blank handling, so
            // nulls and blank values pass through exactly as supplied.
            var pars = new List<DbPars>{
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@cardid",Value=req.CardId},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@mobilephone",Value=req.MobilePhone},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@vipname",Value=req.VipName},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@vipsex",Value=req.VipSex},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@vipbirthdate",Value=req.VipBirthDate},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@cardtype",Value=req.CardType},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@operid",Value=req.OperId},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@cashno",Value=req.CashNo},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@memo",Value=req.Memo}
            };
            // @curbranchid is appended only for products matched by IsWXAllSerie. Other products
            // call the same procedure with the nine fields above.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@curbranchid", Value = req.CurBranchId });
            }
            return QueryData("ma_pr_insert_vip_info", pars.ToArray());
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetVipDetail(GetVipDetailReq req)
        {
            // Card id and card type are both passed unchanged.
            var pars = new DbPars[]{
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@cardid",Value=req.CardId},
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@cardtype",Value=req.CardType}
            };
            return QueryData("ma_pr_get_vip_detail", pars);
        }

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetVipType(GetVipTypeReq req)
        {
            // The request object is not read; the procedure is called with no parameters.
            return QueryData("ma_pr_get_vip_type");
        }

        /// <summary>
        /// 查询会员积分变动记录
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetVipList(GetVipListReq req)
        {
            // VipNo is passed without blank handling.
            var pars = new DbPars[]{
                new DbPars{SqlDbType=SqlDbType.VarChar, ParameterName="@vip_no",Value=req.VipNo}
            };
            return QueryData("ma_pr_get_vip_lists", pars);
        }

        /// <summary>
        /// 获取收银机列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetCounterList(GetCounterListReq req)
        {
            // The request is not read, and the counter list is fetched with no parameters.
            return QueryData("ma_pr_get_counter_list");
        }

        /// <summary>
        /// 获取收银机详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetCounterDetail(GetCounterDetailReq req)
        {
            // The counter number is the only filter for the detail lookup.
            var queryPars = new DbPars[]{
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterNo", Value = req.CounterNo }
            };
            return QueryData("ma_pr_get_counter_detail", queryPars);
        }

        /// <summary>
        /// 获取收银机权限详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetCounterGrant(GetCounterGrantReq req)
        {
            // Both the counter and the operator are passed unchanged to the grant lookup.
            var queryPars = new DbPars[]{
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterNo", Value = req.CounterNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@OperId", Value = req.OperId }
            };

            return QueryData("ma_pr_get_counter_grant", queryPars);
        }

        /// <summary>
        /// 获取收银机项目列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetCounterItemList(GetCounterItemListReq req)
        {
            // Paging and branch parameters depend on the product. @pageIndex and @pageSize are
            // sent for IsYS_ZYAllSerie products and codes 18, 32 and 4. @BranchNo is sent only for
            // 18 and 32, so those two codes get all four parameters.
            var dbpars = new List<DbPars> {
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterNo", Value = req.CounterNo }
            };

            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode== "18" || _sysLogChannel.productCode == "32" || _sysLogChannel.productCode == "4")
            {
                dbpars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@pageIndex", Value = req.PageIndex });
                dbpars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@pageSize", Value = req.PageSize });
            }

            // This second check is independent of the paging check above; it adds only the branch
            // filter.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                dbpars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = req.BranchNo });
            }

            return QueryData("ma_pr_get_counter_item_lists", dbpars.ToArray());
        }

        /// <summary>
        /// 新增/修改收银机信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet InsertCounterInfo(InsertCounterInfoReq req)
        {
            // @CounterOperator and @CounterItem allow up to 8000 characters, the largest sized
            // VarChar, while every other field here is limited to 500.
            var queryPars = new DbPars[]{
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterNo", Value = req.CounterNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterName", Value = req.CounterName },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterManager", Value = req.CounterManager },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@CounterTel", Value = req.CounterTel },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 8000, ParameterName = "@CounterOperator", Value = req.CounterOperator },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 8000, ParameterName = "@CounterItem", Value = req.CounterItem },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size = 500, ParameterName = "@XddBranchNo", Value = req.XddBranchNo }
            };

            return QueryData("ma_pr_insert_counter_info", queryPars);
        }

        /// <summary>
        /// 查询会员消费明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MaPrGetVipPayDetailResp GetVipPayDetail(MaPrGetVipPayDetailReq req)
        {
            // Stays null unless head-office payment is enabled. A non-blank value later switches
            // the method to query head office and return that result instead of the local one.
            string hqSqlConnetStr = null;

            try
            {
                //（盈商专有版自定义）启用非IC会员卡付款时付款进总部会员扣除交易金额（零售、扫码购订单直接进总部相应会员表扣除金额）
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
                {
                    // The head-office settings are read from the local database and only the first
                    // row is used. A missing row, or a pos_vip_HQ00 value other than "1", leaves
                    // the head-office path off.
                    var zbDbsets = QueryData<MaPrGetZbDbsetResp>("ma_pr_get_zb_dbset");
                    var zbDbset = zbDbsets?.FirstOrDefault();
                    if (zbDbset != null && zbDbset.pos_vip_HQ00 == "1")
                    {
                        // If the flag is on but no head-office host is set, the method throws. The
                        // catch block below logs that exception and rethrows it.
                        if (string.IsNullOrWhiteSpace(zbDbset.posvip_hqip))
                        {
                            throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                        }
                        // Builds a SQL Server connection string from the configured host, port and
                        // catalog. Host and port are joined with a comma, which is the SQL Server
                        // form for naming a port.
                        hqSqlConnetStr = $"Data Source={zbDbset.posvip_hqip},{zbDbset.posvip_hqport};User ID=<db-user>;Password=<db-password>; Initial Catalog={zbDbset.posvip_hqdb}";
                    }
                }

                // The local store is always queried first, even when head office will be queried
                // as well.
                var resultList = GetVipPayDetailByProcedure(req, _currCustConStr.Value);
                if (!string.IsNullOrWhiteSpace(hqSqlConnetStr))
                {
                    // When head office is configured, its result is what the method returns, and
                    // the local result is discarded.
                    var hqResult = GetVipPayDetailByProcedure(req, hqSqlConnetStr);
                    //生成的sql对总部会员表"subbranch_id"字段累加值无法处理，需要把语句单独取出来
                    if (hqResult?.Ret?.ToString() == "1")
                    {
                        // A Ret of "1" together with a non-empty LsExei (the @ls_exei output)
                        // means head office handed back a statement to replay. It is run through
                        // the base ExecuteNonQuery on the store and logged at debug level.
                        if (!string.IsNullOrWhiteSpace(hqResult?.LsExei))
                        {
                            ExecuteNonQuery(hqResult?.LsExei, null, true,false);
                            SysLogHelper.Debug(_sysLogChannel, "GetVipPayDetail总部sql同步到门店", hqResult?.LsExei);
                        }
                    }
                    // The head-office result is returned even when Ret is not "1", so callers have
                    // to check Ret themselves.
                    return hqResult;
                }
                return resultList;
            }
            catch (Exception ex)
            {
                // Any failure, including the configuration check above, is logged on the channel
                // and then rethrown to the caller.
                SysLogHelper.Error(_sysLogChannel, ex);
                throw ex;
            }
        }


        /// <summary>
        /// 查询会员消费明细（从指定数据源）
        /// </summary>
        /// <param name="req"></param>
        /// <param name="connectStr"></param>
        /// <returns></returns>
        private MaPrGetVipPayDetailResp GetVipPayDetailByProcedure(MaPrGetVipPayDetailReq req, string connectStr)
        {
            // @ret and @msg (255 characters) and @ls_exei (8000 characters) are outputs. The
            // larger size is what lets a full statement come back for the replay in
            // GetVipPayDetail.
            var pars = new List<DbPars>{
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@vip_no",Value=req.VipNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@ret", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@msg", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=8000, ParameterName="@ls_exei", Value="" }
            };

            // Products matched by IsWXAllSerie, or with code 2 or 27, send @BranchNo. Every other
            // product sends @pay_type instead, so exactly one of the two is present.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) || ",2,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@BranchNo", Value = req.BranchNo });
            }
            else
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@pay_type", Value = req.PayType });
            }

            // Calls the helper directly with an explicit connection string, so the same method can
            // target either the store or the head-office database.
            var resultList = _dbDataSourceHelper.QueryData<MaPrGetVipPayDetailResp>(connectStr, "ma_pr_get_vip_pay_detail", pars.ToArray(), CommandType.StoredProcedure);
            // Only the first mapped row is kept. An empty or null result list gives null.
            var result = resultList?.FirstOrDefault();

            // For IsWXAllSerie products, a non-blank CardAmt is decrypted with DES before it is
            // returned. A blank CardAmt, or a null result, is returned unchanged.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                if (!string.IsNullOrWhiteSpace(result?.CardAmt))
                {
                    result.CardAmt = EncryptHelper2.DecryptDES(result.CardAmt, "<des-key>");
                }
            }
            return result;
        }

        /// <summary>
        /// 会员消费/退货 or 储值 or 积分抵扣 通用方法
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <typeparam name="T"></typeparam>
        /// <param name="curAction">当前事务处理过程（like 消费/退货 or 储值 or 积分抵扣）</param>
        /// <param name="reqList"></param>
        /// <param name="otherAction"></param>
        /// <param name="arg2"></param>
        /// <returns></returns>
        private Tuple<bool, string, object[], object[]> VipCostOrRefundOrDepositOrIntegralCommonTran<R, T>(Func<R, IDbTransaction, object[]> curAction, List<R> reqList, Action<T, IDbTransaction> otherAction = null, T arg2 = default(T))
        {
            // Returns a tuple of success flag, message, last store output and last head-office
            // output. curAction runs one request inside the transaction it is given and returns an
            // output array; slot 0 is read as the status, where "0" means failure, and slot 1 as
            // the message. If otherAction is given, it runs with arg2 on the store transaction
            // after the loop.
            IDbTransaction tran = null;
            IDbTransaction hqTran = null;
            IDbConnection conn = null, hqConn = null;
            try
            {
                //（盈商专有版自定义）启用非IC会员卡付款时付款进总部会员扣除交易金额（零售、扫码购订单直接进总部相应会员表扣除金额）
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
                {
                    // The head-office transaction is opened only for IsYS_ZYAllSerie products
                    // whose customer config marks a sub-branch and whose first ma_pr_get_zb_dbset
                    // row has pos_vip_HQ00 set to "1".
                    var zbDbsets = QueryData<MaPrGetZbDbsetResp>("ma_pr_get_zb_dbset");
                    var zbDbset = zbDbsets?.FirstOrDefault();
                    if (zbDbset != null && zbDbset.pos_vip_HQ00 == "1")
                    {
                        if (string.IsNullOrWhiteSpace(zbDbset.posvip_hqip))
                        {
                            throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                        }
                        var hqSqlConnetStr = $"Data Source={zbDbset.posvip_hqip},{zbDbset.posvip_hqport};User ID=<db-user>;Password=<db-password>; Initial Catalog={zbDbset.posvip_hqdb}";
                        // In every other case hqTran stays null, and each later head-office step
                        // is skipped on that null check.
                        hqTran = _dbDataSourceHelper.BeginTransaction(hqSqlConnetStr);
                        hqConn = hqTran?.Connection;
                    }
                }

                // The store transaction is always opened, after any head-office one. Both
                // connections are kept so that the finally block can close them.
                tran = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);
                conn = tran?.Connection;

                var isOperOk = true; //是否操作成功
                var operErrMsg = string.Empty;
                // Only the outputs of the last processed request are returned, because each pass
                // overwrites these two variables.
                object[] curResult = null, hqResult = null;

                // Requests are handled in list order, and the first failure ends the loop, so
                // later requests are never run. An empty list skips the loop, leaves both results
                // null and still commits.
                foreach (var req in reqList)
                {
                    curResult = curAction(req, tran);
                    if (hqTran != null)
                    {
                        // The same request is applied to head office in its own transaction before
                        // either status is checked, even when the store call has already returned
                        // "0".
                        hqResult = curAction(req, hqTran);
                        // A store failure is reported first. If both calls return "0", the message
                        // is the store's text with the 门店 prefix. Only when head office alone
                        // fails does the 总部 prefix appear; for example, a store result of {"1",
                        // ...} with a head-office result of {"0", "X"} gives "总部 X".
                        if ((curResult[0]?.ToString() == "0") || (hqResult[0]?.ToString() == "0"))
                        {
                            isOperOk = false;
                            if (curResult[0]?.ToString() == "0")
                            {
                                operErrMsg = "门店 " + curResult[1]?.ToString();
                                break;
                            }
                            else if (hqResult[0]?.ToString() == "0")
                            {
                                operErrMsg = "总部 " + hqResult[1]?.ToString();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With no head-office transaction, a "0" status takes the store message as
                        // is, without a prefix.
                        if (curResult[0]?.ToString() == "0")
                        {
                            isOperOk = false;
                            operErrMsg = curResult[1]?.ToString();
                            break;
                        }
                    }
                }

                // The extra action runs whether or not the loop failed, and only on the store
                // transaction. When the loop has failed, its work is rolled back along with
                // everything else.
                if (otherAction != null)
                {
                    otherAction(arg2, tran);
                }

                if (isOperOk)
                {
                    // The store transaction commits first, then head office commits as a separate
                    // step.
                    tran.Commit();
                    if (hqTran != null)
                    {
                        hqTran.Commit();
                    }
                    return new Tuple<bool, string, object[], object[]>(isOperOk, "成功", curResult, hqResult);
                }
                else
                {
                    // Any "0" status rolls back both transactions, which also undoes the requests
                    // earlier in the batch that had succeeded.
                    tran.Rollback();
                    if (hqTran != null)
                    {
                        hqTran.Rollback();
                    }
                    return new Tuple<bool, string, object[], object[]>(isOperOk, operErrMsg, curResult, hqResult);
                }
            }
            catch (Exception ex)
            {
                // On an exception, each transaction that still has a connection is rolled back,
                // and the error is logged and rethrown.
                if (tran != null && tran.Connection != null)
                {
                    tran.Rollback();
                }
                if (hqTran != null && hqTran.Connection != null)
                {
                    hqTran.Rollback();
                }
                SysLogHelper.Error(_sysLogChannel, ex);
                throw ex;
            }
            finally
            {
                // Both connections are closed whatever the outcome. A failure while closing is
                // logged and rethrown, and under C# rules that exception replaces any exception
                // already on its way out.
                try
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                    if (hqConn != null)
                    {
                        hqConn.Close();
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 会员消费or退货
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reqList">要同时处理的记录（通常是扫码购订单需要同时更新多条记录）</param>
        /// <returns></returns>
        public Tuple<bool, string> InsertVipCost<T>(MaPrInsertVipCostReq req, List<MaPrInsertVipCostReq> reqList = null, Action<T, IDbTransaction> otherAction = null, T arg1 = default(T))
        {
            // A null or empty reqList is turned into a one-item list holding req. A non-empty
            // reqList is used as given, and in that case req itself is not processed.
            if (reqList == null || reqList.Count == 0)
            {
                // A caller's empty list is reused rather than replaced, so req is appended to the
                // caller's own list object.
                if (reqList == null)
                    reqList = new List<MaPrInsertVipCostReq>();
                reqList.Add(req);
            }

            // Only the success flag and message are passed back; the per-request output arrays
            // from the routine are dropped.
            var result = VipCostOrRefundOrDepositOrIntegralCommonTran<MaPrInsertVipCostReq, T>(InsertVipCostByProcedure, reqList, otherAction, arg1);

            return new Tuple<bool, string>(result.Item1, result.Item2);
        }

        /// <summary>
        /// 会员消费or退货
        /// </summary>
        /// <param name="req"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private object[] InsertVipCostByProcedure(MaPrInsertVipCostReq req, IDbTransaction tran)
        {
            // These parameters have no Size, and none of the request fields goes through blank
            // handling.
            var pars = new List<DbPars>{
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@card_no",Value=req.CardNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@branch_no",Value=req.BranchNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@cashier_no",Value=req.CashierNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@pay_amt",Value=req.PayAmt },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@order_no",Value=req.OrderNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@ret", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@msg", Value="" }
            };

            // IsWXAllSerie products add @EncryptBalance and IsYS_ZYAllSerie products add
            // @sale_way. A code matching both tests gets both parameters.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@EncryptBalance", Value = req.EncryptBalance });
            }
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sale_way", Value = req.SaleWay });
            }

            // The out argument replaces this array. The common transaction routine then reads slot
            // 0 as the status and slot 1 as the message.
            object[] result = new object[2];
            // The store connection string is passed on every call, including the head-office pass
            // of the common routine, together with whichever transaction that routine supplies.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_vip_cost", out result, pars.ToArray(), CommandType.StoredProcedure, tran);
            return result;
        }

        /// <summary>
        /// 会员储值退款
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reqList"></param>
        /// <returns></returns>
        public Tuple<bool, string> InsertVipCostRefund(MaPrInsertVipCostReq req, List<MaPrInsertVipCostReq> reqList = null)
        {
            // Forwards to InsertVipCost with string as the generic type and no extra action, so
            // refunds use the same procedure and transaction path as payments.
            return InsertVipCost<string>(req, reqList);
        }

        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Tuple<bool, string, object[], object[]> InsertDepositMoneyInVipCard(MaPrInsertVipDepositMoneyReq req)
        {
            // Product code "29" is turned away before any transaction is opened. The call returns
            // false with the message 功能暂不支持 and no result arrays.
            if (_sysLogChannel.productCode == "29")
            {
                return new Tuple<bool, string, object[], object[]>(false, "功能暂不支持", null, null);
            }

            var reqList = new List<MaPrInsertVipDepositMoneyReq> { req };
            // Unlike the other wrappers, this one returns the full four-part tuple, so callers get
            // the last store and head-office output arrays.
            return VipCostOrRefundOrDepositOrIntegralCommonTran<MaPrInsertVipDepositMoneyReq, string>(InsertDepositMoneyInVipCardByProcedure, reqList);
        }

        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="req"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private object[] InsertDepositMoneyInVipCardByProcedure(MaPrInsertVipDepositMoneyReq req, IDbTransaction tran)
        {
            // The three amount fields are sent as Decimal; every other field is VarChar up to 255
            // characters.
            var pars = new List<DbPars>{
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@card_no",Value=req.card_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@branch_no",Value=req.branch_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cashier_no",Value=req.cashier_no },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@pay_amt",Value=req.pay_amt },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@cz_amt",Value=req.cz_amt },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@zs_amt",Value=req.zs_amt },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@pay_way",Value=req.pay_way },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@order_no",Value=req.order_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cler_no",Value=req.cler_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@czsuit_no",Value=req.czsuit_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@DataSign",Value=req.DataSign },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@CreateDate",Value=req.CreateDate },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@TradeNo",Value=req.TradeNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@Status",Value=req.Status },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@Memo",Value=req.Memo },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cash_no",Value=req.cash_no }
            };

            // The first step writes the deposit row into ma_t_insert_Vip_Cost_Cz with a
            // parameterised insert, inside the transaction supplied by the caller.
            string strSql = @"insert into ma_t_insert_Vip_Cost_Cz(card_no,branch_no,cashier_no,pay_amt,cz_amt,zs_amt,pay_way,order_no,cler_no,czsuit_no,DataSign,CreateDate,TradeNo,Status,Memo,cash_no)values(@card_no,@branch_no,@cashier_no,@pay_amt,@cz_amt,@zs_amt,@pay_way,@order_no,@cler_no,@czsuit_no,@DataSign,@CreateDate,@TradeNo,@Status,@Memo,@cash_no)";
            // The insert's out values are not read; only the outputs of the procedure call below
            // decide success.
            object[] result1 = null;
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, strSql, out result1, pars.ToArray(), CommandType.Text, tran);

            // A separate list is built for the procedure. It leaves out DataSign, CreateDate,
            // TradeNo, Status and Memo, and adds the outputs @ret, @msg, @card_balance and
            // @vip_integral.
            List<DbPars> pars2 = new List<DbPars>{
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@card_no",Value=req.card_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@branch_no",Value=req.branch_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cashier_no",Value=req.cashier_no },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@pay_amt",Value=req.pay_amt },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@cz_amt",Value=req.cz_amt },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@zs_amt",Value=req.zs_amt },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@pay_way",Value=req.pay_way },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@order_no",Value=req.order_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cler_no",Value=req.cler_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@czsuit_no",Value=req.czsuit_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Size=255, ParameterName="@cash_no",Value=req.cash_no },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@ret", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@msg", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@card_balance", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@vip_integral", Value="" }
            };
            // @EncryptBalance is sent only for IsWXAllSerie products.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                pars2.Add(new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@EncryptBalance", Value = req.encryptBalance });
            }

            // The out argument replaces this array, and its first two slots feed the status and
            // message checks in the common routine.
            object[] result2 = new object[2];
            // The procedure runs in the same transaction as the insert above, so a "0" status also
            // rolls back the row written there.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_Vip_Cost_Cz", out result2, pars2.ToArray(), CommandType.StoredProcedure, tran);
            return result2;
        }

        /// <summary>
        /// 会员积分抵扣
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public Tuple<bool, string> InsertVipIntegralPay(MaPrVipIntegralPayReq req)
        {
            // Wraps the single request in a list for the common routine, and then drops the output
            // arrays from the returned tuple.
            var reqList = new List<MaPrVipIntegralPayReq> { req };
            var result = VipCostOrRefundOrDepositOrIntegralCommonTran<MaPrVipIntegralPayReq, string>(InsertVipIntegralPayByProcedure, reqList);
            return new Tuple<bool, string>(result.Item1, result.Item2);
        }

        /// <summary>
        /// 会员积分抵扣
        /// </summary>
        /// <param name="req"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private object[] InsertVipIntegralPayByProcedure(MaPrVipIntegralPayReq req, IDbTransaction tran)
        {
            // DeductJf is sent as VarChar, the sale and pay amounts as Decimal, and @pay_zb
            // carries IsHqFlag as an Int. There are no product-specific parameters here.
            DbPars[] dbPars = {
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@card_no",Value=req.CardNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@branch_no",Value=req.BranchNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@cashier_no",Value=req.CashierNo },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@Deduct_jf",Value=req.DeductJf },
                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@order_no",Value=req.OrderNo },

                new DbPars { SqlDbType=SqlDbType.VarChar, ParameterName="@sale_way",Value=req.SaleWay },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@sale_amount",Value=req.SaleAmount },
                new DbPars { SqlDbType=SqlDbType.Decimal, ParameterName="@pay_amount",Value=req.PayAmount },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@ret", Value="" },
                new DbPars { SqlDbType=SqlDbType.VarChar, Direction=ParameterDirection.Output, Size=255, ParameterName="@msg", Value="" },
                new DbPars { SqlDbType=SqlDbType.Int, ParameterName="@pay_zb", Value=req.IsHqFlag}
            };

            object[] result = new object[2];
            // Uses the same store connection string and caller-supplied transaction as the other
            // per-request procedures.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_vip_jfpay", out result, dbPars, CommandType.StoredProcedure, tran);
            return result;
        }

        /// <summary>
        /// 查询会员充值品号
        /// </summary>
        /// <returns></returns>
        public DataSet GetVipCzSuit()
        {
            // A parameterless query whose raw DataSet goes to the caller unchanged.
            return QueryData("ma_pr_get_Vip_CzSuit");

        }

    }
}
