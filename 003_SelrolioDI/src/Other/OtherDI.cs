/*
 * Wraps the customer's ERP database behind one data-access class: nearly every public method packs
 * request fields into a DbPars array and runs a stored procedure or a SQL text through the BaseDI
 * helpers or through _dbDataSourceHelper with the connection string _currCustConStr.Value. The
 * inherited _sysLogChannel is the only state it reads, and its productCode picks the SQL text, the
 * extra parameters or the procedure variant that a call uses. Results come back as DataSet, as
 * typed lists, as affected-row counts or as CSV files written to disk. When a procedure declares
 * output parameters, the helper returns their values in an object array, and the methods here read
 * the first element as the total count or the last timestamp. Calls are independent of each other,
 * apart from a few methods that get another DI instance from ObjectFactoryHelper with the same
 * channel and delegate to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;//文件流

using Selrolio.Model.Sys.DBHelp;
using Selrolio.Model.Sys;
using Selrolio.Model.Erp.Other;
using Selrolio.Model.Erp.Boss;
using Selrolio.Model.Erp.PDA;
using SsPrGetItemDetail = Selrolio.Model.Erp.Other.SsPrGetItemDetail;

using Selrolio.Model.Api;
using Selrolio.Lib.Helper;
using System.Data;

namespace Selrolio.DI.Other
{
    /// <summary>
    /// Data-access class for reports, cloud ordering, mall members, supplier lookups, data upload
    /// and message handling. It inherits the log channel, the connection string and the
    /// QueryData/ExecuteNonQuery helpers from BaseDI.
    /// </summary>
    public class OtherDI : BaseDI
    {
        #region 构造函数
        /// <summary>
        /// The channel is only handed to BaseDI. Every productCode branch in this class later reads
        /// it back through _sysLogChannel.
        /// </summary>
        public OtherDI(SysLogChannel sysLogChannel)
            : base(sysLogChannel)
        {
        }
        #endregion

        /// <summary>
        /// 获取Erp门店ID列表
        /// </summary>
        /// <returns></returns>
        public List<BranchInfoModel> GetErpAllBranchs()
        {
            // Stays null only for the fall-through case, which returns before the query runs.
            // Every other branch assigns a complete SELECT.
            string sql = null;
            // The branches are tested in order and the first match wins. Product codes 25, 20 and
            // 28 are therefore settled before the IsWXAllSerie check, even if that series also
            // covers one of them.
            if (_sysLogChannel.productCode == "25")
            {
                // This variant reads a different table from all the other branches. BranchType is
                // fixed to '2', the description is always empty, and no BranchStatus column is
                // selected, so that model property keeps its default.
                sql = @"select cbigcls_c AS BranchId,cbigcls_n AS BranchName,'2' AS BranchType,Tel AS ContactPhone,sarea AS BranchAddress,'' AS BranchDescription from c_t_food_bigcls;";
            }
            else if (_sysLogChannel.productCode == "20")
            {
                // Only branch rows whose Property is 7 or 8 are returned, each with BranchType
                // '2'. BranchId is right-trimmed because the stored ID may carry trailing spaces.
                sql = @"select rtrim(ID) AS BranchId,Name AS BranchName,'2' AS BranchType,Tel AS ContactPhone,Addr AS BranchAddress,'' AS BranchDescription from branch where Property in(7,8);";
            }
            else if (_sysLogChannel.productCode == "28")
            {
                // Property 0 is added to the filter, and those rows get BranchType '1'. Example: a
                // row with Property 7 yields '2', and a row with Property 0 yields '1'.
                sql = @"select rtrim(ID) AS BranchId,Name AS BranchName,case when Property =0 then '1' else '2' end AS BranchType,Tel AS ContactPhone,Addr AS BranchAddress,'' AS BranchDescription from branch where Property in(0,7,8);";
            }
            else if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                // The filter here is wider: it takes any row whose POSFlag is not '0', or whose
                // Property is '1'. BranchStatus inverts UseFlag, so UseFlag '1' gives 0 and any
                // other value gives 1.
                sql = @"select rtrim(ID) AS BranchId,Name AS BranchName,case when Property =0 then '1' else '2' end AS BranchType,Tel AS ContactPhone,Addr AS BranchAddress,'' AS BranchDescription,case UseFlag when '1' then 0 else 1 end BranchStatus from branch where POSFlag<>'0' or Property='1'";
            }
            else if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
            {
                // When sys_t_system holds exactly one Is_Distributed row with value '0', the count
                // is 1 and every branch gets BranchType '0'. In every other case property '0' maps
                // to '1' and any other property maps to '2'. Rows with property 'a' are excluded,
                // and display_flag '1' maps to BranchStatus 0.
                sql = @"SELECT branch_no as BranchId,branch_name BranchName,(case (select count(1) from sys_t_system where sys_var_id = 'Is_Distributed' and sys_var_value = '0') when 1 then '0' else (case property when '0' then '1' else '2' end) end) as BranchType,isnull(branch_tel,'') as ContactPhone,isnull(address,'') as BranchAddress,'' BranchDescription,property ErpBranchType,case display_flag when '1' then 0 else 1 end BranchStatus FROM bi_t_branch_info where property<>'a'";
            }
            else if (_sysLogChannel.productCode == "24")
            {
                // Same column mapping as codes 2 and 27. The difference is that property '1' is
                // excluded here instead of property 'a'.
                sql = @"SELECT branch_no as BranchId,branch_name BranchName,(case (select count(1) from sys_t_system where sys_var_id = 'Is_Distributed' and sys_var_value = '0') when 1 then '0' else (case property when '0' then '1' else '2' end) end) as BranchType,isnull(branch_tel,'') as ContactPhone,isnull(address,'') as BranchAddress,'' BranchDescription,property ErpBranchType,case display_flag when '1' then 0 else 1 end BranchStatus FROM bi_t_branch_info where property<> '1'";

            }
            else
            {
                // An unrecognised product code yields null rather than an empty list, so callers
                // have to check for null before they enumerate the result.
                return null;
            }

            // Runs the chosen SQL text with no parameters. It passes the same true flag as the
            // other raw-SQL calls in this class.
            return QueryData<BranchInfoModel>(sql, null, true, true);
        }

        /// <summary>
        /// 执行boss共用的DataCall
        /// </summary>
        /// <param name="ysProduceParamModel"></param>
        /// <returns></returns>
        public DataSet DataCall(YsProduceParamModel ysProduceParamModel)
        {
            // The six request fields are bound in a fixed order and size. BranchNo gets 8000
            // characters so that it can hold a list of branch numbers.
            List<DbPars> dbDatas = new List<DbPars>() {
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@BranchNo", Value = ysProduceParamModel.BranchNo},
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@StartDate", Value = ysProduceParamModel.StartDate},
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@EndDate", Value = ysProduceParamModel.EndDate},
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 100,ParameterName = "@ItemNo", Value = ysProduceParamModel.ItemNo},
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,ParameterName = "@ItemclsNo", Value =  ysProduceParamModel.ItemclsNo},
             new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,ParameterName = "@DataType", Value = ysProduceParamModel.DataType}
            };

            // Only product codes 18 and 32 send @Page. The other products' version of the
            // procedure receives the six base parameters only.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                dbDatas.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 10, ParameterName = "@Page", Value = ysProduceParamModel.PageIndex });
            }
            // The call goes through base.QueryData with the procedure name, so it runs against the
            // current customer's connection.
            return base.QueryData("pr_kmcommunity_boss_retail", dbDatas.ToArray());
        }

        /// <summary>
        /// 获取关指标数据调用
        /// </summary>
        /// <param name="ysProduceParamModel"></param>
        /// <returns></returns>
        public DataSet NewDataCall(YsProduceParamModel ysProduceParamModel)
        {
            // Codes 18 and 32 do not use the _xp procedure. Their call is routed to DataCall,
            // which also adds the @Page parameter for them.
            if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
            {
                //云管家指标数据库非（kmbossreport）,特殊处理。
                return DataCall(ysProduceParamModel);
            }
            else
            {
                // This list is a copy of DataCall's six base parameters. A change to a parameter's
                // name or size has to be made in both places.
                List<DbPars> dbDatas = new List<DbPars>() {
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@BranchNo", Value = ysProduceParamModel.BranchNo},
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@StartDate", Value = ysProduceParamModel.StartDate},
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@EndDate", Value = ysProduceParamModel.EndDate},
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 100,ParameterName = "@ItemNo", Value = ysProduceParamModel.ItemNo},
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,ParameterName = "@ItemclsNo", Value =  ysProduceParamModel.ItemclsNo},
                    new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,ParameterName = "@DataType", Value = ysProduceParamModel.DataType}
                };

                // All products other than 18 and 32 end up here, and none of them sends a page
                // number.
                return base.QueryData("pr_kmcommunity_boss_retail_xp", dbDatas.ToArray());
            }
        }

        /// <summary>
        /// 云订货供应商端请求数据调用
        /// </summary>
        /// <param name="paramModel"></param>
        /// <returns></returns>
        public DataSet CloudOrderDataCall(CloudOrderModel paramModel)
        {
            // Binds every field the enquiry procedure accepts, whether or not the caller set it.
            // OrderType goes in as @GetType, which the procedure can use to choose what to return.
            // ItemList is bound as Text, so its length is not capped the way the VarChar fields
            // are.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 80, ParameterName = "@GetType",Value =paramModel.OrderType},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,ParameterName = "@OperId", Value = paramModel.OperId },
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@Year", Value = paramModel.Year},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@Page", Value = paramModel.Page},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 40,  ParameterName = "@ItemId",Value = paramModel.ItemId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 10,  ParameterName = "@ItemClsId",Value = paramModel.ItemClsId},
                              new DbPars() { SqlDbType = SqlDbType.Text,  ParameterName = "@ItemList", Value = paramModel.ItemList},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@Id", Value = paramModel.Id},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@VoucherId", Value = paramModel.VoucherId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@Pwd", Value = paramModel.Pwd},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,  ParameterName = "@Remark", Value = paramModel.Remark},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,  ParameterName = "@ArrivalTime", Value = paramModel.ArrivalTime},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,  ParameterName = "@DeliveryBranchId", Value = paramModel.DeliveryBranchId}
            };
            // Returns whatever result tables the procedure produces as a DataSet, with no
            // post-processing.
            return base.QueryData("kmmicro_Pr_get_EnquiryRequest", dbParas);
        }
        /// <summary>
        /// kmcy云订货供应商端请求数据调用
        /// </summary>
        public DataSet CYCloudOrderDataCall(CYCloudOrderModel paramModel)
        {
            // This variant adds branch, operator, date, approval, deposit and template fields to
            // the enquiry call. OperDate and ValidityDate go in as DateTime values, and ItemList
            // is VarChar(8000).
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 80, ParameterName = "@GetType",Value =paramModel.OrderType},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,ParameterName = "@OperId", Value = paramModel.OperId },

                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@BranchOperId", Value = paramModel.BranchOperId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@BranchId", Value = paramModel.BranchId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@VoucherId", Value = paramModel.VoucherId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@Id", Value = paramModel.Id},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,  ParameterName = "@OperDate", Value = paramModel.OperDate},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,  ParameterName = "@ValidityDate", Value = paramModel.ValidityDate},
                              new DbPars() { SqlDbType = SqlDbType.Char, Size = 1,  ParameterName = "@ApproveFlag", Value = paramModel.ApproveFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@BeginDate", Value = paramModel.BeginDate},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@EndDate", Value = paramModel.EndDate},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 40,  ParameterName = "@ItemId",Value = paramModel.ItemId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 40,  ParameterName = "@ItemName",Value = paramModel.ItemName},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 10,  ParameterName = "@ItemClsId",Value = paramModel.ItemClsId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000,  ParameterName = "@ItemList", Value = paramModel.ItemList},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@Year", Value = paramModel.Year},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 10, ParameterName = "@Page", Value = paramModel.Page},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,  ParameterName = "@Pwd", Value = paramModel.Pwd},
                              new DbPars() { SqlDbType = SqlDbType.Decimal, Size = 20,  ParameterName = "@DepositAmt", Value = paramModel.DepositAmt},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@DCBranchId", Value = paramModel.DCBranchId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@YHTemplateId", Value = paramModel.YHTemplateId}
            };
            // Uses a separate procedure from CloudOrderDataCall, so the two parameter sets can
            // change independently.
            return base.QueryData("KMCY_Pr_get_EnquiryRequest", dbParas);
        }

        #region 商城会员相关
        /// <summary>
        /// Reads member details for a member number. The output parameter values come back to the
        /// caller through obj.
        /// </summary>
        public List<MPVipInfo> MPGetVipInfoData(string vip_no, ref object[] obj)
        {
            // A null, empty or whitespace member number is sent as "". @ret and @msg are output
            // parameters, each with room for 255 characters.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no",Value =!string.IsNullOrWhiteSpace(vip_no)?vip_no: "" },
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Direction = ParameterDirection.Output,Size =255, ParameterName = "@ret",Value = ""},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Direction = ParameterDirection.Output,Size =255, ParameterName = "@msg", Value  = ""}
            };
            // The helper assigns obj through an out argument. Whatever array the caller passed in
            // is replaced, not filled.
            return _dbDataSourceHelper.QueryData<MPVipInfo>(_currCustConStr.Value, "ss_pr_get_vip_detail", out obj, dbParas, CommandType.StoredProcedure);
        }

        /// <summary>
        /// The member type, mobile and value are sent exactly as given, with no blank-to-empty
        /// substitution. The three output parameters come back through obj.
        /// </summary>
        public List<MPVipInfo> MPInsertVipInfoData(string vipType, string moblie, string value, ref object[] obj)
        {
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_type",Value =vipType},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@Moblie",Value =moblie},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@Value",Value =value},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Direction = ParameterDirection.Output,Size =255, ParameterName = "@retValue",Value = ""},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Direction = ParameterDirection.Output,Size =255, ParameterName = "@ret",Value = ""},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Direction = ParameterDirection.Output,Size =255, ParameterName = "@msg", Value  = ""}
            };
            // Goes through _dbDataSourceHelper directly rather than base.QueryData, because only
            // that overload returns the output parameter values.
            return _dbDataSourceHelper.QueryData<MPVipInfo>(_currCustConStr.Value, "kmsupply_pr_get_supinfo", out obj, dbParas, CommandType.StoredProcedure);
        }

        #endregion


        #region 增值工具-门店查询

        public List<ZzgZfBranchInfo> GetZzgZfBranchInfo(string branchName,int pageSize,int currentPage,ref int totalSize)
        {
            // This one-element array is only a placeholder. The helper's out argument replaces it
            // with the returned output values.
            object[] outVals = new object[1];
            // PageSize and CurrentPage are passed as integers without range checks. A blank branch
            // name is sent as "" so that the procedure gets a value for the filter in every case.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.Int, ParameterName = "@PageSize",Value =pageSize},
                              new DbPars() { SqlDbType = SqlDbType.Int, ParameterName = "@CurrentPage",Value =currentPage},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =200, ParameterName = "@BranchName",Value = !string.IsNullOrWhiteSpace(branchName)?branchName:"" },
                              new DbPars() { SqlDbType = SqlDbType.Int, ParameterName = "@TotalSize",Value = totalSize, Direction = ParameterDirection.Output}
            };
            // Runs the procedure and collects the output values in outVals. @TotalSize is the only
            // output parameter, so its value is the first element.
            var modelList = _dbDataSourceHelper.QueryData<ZzgZfBranchInfo>(_currCustConStr.Value, "ss_pr_get_branch_list", out outVals, dbParas, CommandType.StoredProcedure);

            int t = 0;
            // The total is copied only when it parses as an integer. Example: "42" sets totalSize
            // to 42, while a null or non-numeric output leaves the caller's value unchanged.
            if (Int32.TryParse(outVals[0]?.ToString(), out t))
            {
                totalSize = t;
            }
            return modelList;
        }

        /// <summary>
        /// Lists the POS registers of a branch. A blank branchNo is sent as "", in a VarChar(15)
        /// parameter.
        /// </summary>
        public List<PdaPosCodeModel> GetPosCode(string branchNo)
        {
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size=15, ParameterName = "@branch_no",Value = !String.IsNullOrWhiteSpace(branchNo)?branchNo:"" }
            };
            // Uses the typed base.QueryData overload, which maps the procedure's rows to
            // PdaPosCodeModel.
            return base.QueryData<PdaPosCodeModel>("ss_pr_get_cashlist", dbParas);
        }

        public List<Selrolio.Model.Erp.PDA.SsPrGetCashierList> GetPdaCashier(string branchNo)
        {
            // Builds no query itself. It fetches the PDADI instance for the same channel and
            // forwards branchNo unchanged in a cashier-list request.
            return ObjectFactoryHelper<PDA.PDADI>.GetInstrance(_sysLogChannel).GetCashierList(new Model.Erp.PDA.SsPrGetCashierListRequest()
            {
                branch_no = branchNo
            });
        }

        public List<SsPrGetItemDetail> GetItemList(string BranchNo, string ItemSubNo, string Vip_No)
        {
            // All three filters are normalised the same way: null or whitespace becomes "". None
            // of them has an explicit size.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no",Value = !string.IsNullOrWhiteSpace(BranchNo)?BranchNo:"" },
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno",Value = !string.IsNullOrWhiteSpace(ItemSubNo)?ItemSubNo:"" },
                              new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no",Value = !string.IsNullOrWhiteSpace(Vip_No)?Vip_No:"" }
            };
            // Passes four flags to the typed QueryData overload, a different combination from the
            // other calls in this class.
            return base.QueryData<SsPrGetItemDetail>("ss_pr_get_item_detail", dbParas, false, true, false, true);
        }

        public List<SsPrGetVipType> GetVipTypeList()
        {
            // Delegates to PDADI with a null request, so no filter is applied from this side.
            return ObjectFactoryHelper<PDA.PDADI>.GetInstrance(_sysLogChannel).GetVipTypeList(null);
        }

        #endregion




        #region 供货商Api相关
        /// <summary>
        /// Keyword search over supplier records, with paging. The total row count comes back
        /// through totalSize.
        /// </summary>
        public List<Model.Erp.Other.SupInfo> SelectSupInfoData(string key, int size, int page, ref int totalSize)
        {
            // Placeholder only; the helper's out argument replaces it.
            object[] tsizeParam = new object[1];
            // The keyword is bound as given, without the blank-to-empty substitution used in
            // GetZzgZfBranchInfo. @TotalSize has no input value and is declared for output only.
            DbPars[] dbParas = new DbPars[]
            {
                new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=200,ParameterName="@keyword",Value= key},
                new DbPars(){ SqlDbType=SqlDbType.Int,ParameterName="@PageSize",Value= size},
                new DbPars(){ SqlDbType =SqlDbType.Int,ParameterName="@CurrentPage",Value=page},
                new DbPars(){ SqlDbType =SqlDbType.Int,ParameterName="@TotalSize",Direction=ParameterDirection.Output},
            };

            // Direct helper call, so the output parameter values are returned along with the
            // mapped list.
            var list = _dbDataSourceHelper.QueryData<Model.Erp.Other.SupInfo>(_currCustConStr.Value, "kmsupply_pr_get_supinfo", out tsizeParam, dbParas, CommandType.StoredProcedure);
            int d = 0;
            // Same rule as in GetZzgZfBranchInfo: the caller's totalSize changes only when the
            // first output value parses as an int.
            if (int.TryParse(tsizeParam[0]?.ToString(), out d))
            {
                totalSize = d;
            }
            return list;
        }

        /// <summary>
        /// Same shape as SelectSupInfoData but for operator records. A change to the paging
        /// parameters should be made in both methods.
        /// </summary>
        public List<Model.Erp.Other.OperInfo> SelectOperInfoData(string key, int size, int page, ref int totalSize)
        {
            object[] tsizeParam = new object[1];
            DbPars[] dbParas = new DbPars[]
            {
                new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=200,ParameterName="@keyword",Value= key},
                new DbPars(){ SqlDbType=SqlDbType.Int,ParameterName="@PageSize",Value= size},
                new DbPars(){ SqlDbType =SqlDbType.Int,ParameterName="@CurrentPage",Value=page},
                new DbPars(){ SqlDbType =SqlDbType.Int,ParameterName="@TotalSize",Direction=ParameterDirection.Output},
            };

            // The procedure differs from SelectSupInfoData, but the parameter names are the same.
            var list = _dbDataSourceHelper.QueryData<Model.Erp.Other.OperInfo>(_currCustConStr.Value, "kmsupply_pr_get_operinfo", out tsizeParam, dbParas, CommandType.StoredProcedure);
            int d = 0;
            // A missing or non-numeric @TotalSize leaves totalSize as the caller passed it.
            if (int.TryParse(tsizeParam[0]?.ToString(), out d))
            {
                totalSize = d;
            }
            return list;
        }


        #endregion

        #region 注册
        public DataSet ErpDataCall(ScanEntryModel paramModel)
        {
            // AccountName and Password are each VarChar(100). WxPhoto and OpenId are each
            // VarChar(300).
            DbPars[] dbPars = {
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=100,ParameterName="@operno",Value=paramModel.AccountName},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=100,ParameterName="@operpw",Value=paramModel.Password},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=300,ParameterName="@weixinphoto",Value=paramModel.WxPhoto},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=300,ParameterName="@opnenid",Value=paramModel.OpenId}
            };
            return base.QueryData("pr_bundling_operinfo", dbPars);
        }

        /// <summary>
        /// Uses a different procedure from ErpDataCall, with PascalCase parameter names, and adds
        /// CustId, which is sent as VarChar(300).
        /// </summary>
        public DataSet ErpDataCallNew(ScanEntryModel paramModel)
        {
            DbPars[] dbPars = {
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=100,ParameterName="@OperId",Value=paramModel.AccountName},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=100,ParameterName="@OperPw",Value=paramModel.Password},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=300,ParameterName="@OpenId",Value=paramModel.OpenId},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=300,ParameterName="@WeiXinPhoto",Value=paramModel.WxPhoto},
                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=300,ParameterName="@CustId",Value=paramModel.CustId}
            };
            // Returns the procedure's result sets as they are, with no check on their content.
            return base.QueryData("ma_pr_update_operloginwx", dbPars);
        }


        #endregion


        #region 获取Y报的数据
        /// <summary>
        /// 获取门店列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetBranchList()
        {
            // Takes no parameters and returns the procedure's result sets as they are.
            return base.QueryData("cmer_pr_get_branch_list");
        }
        /// <summary>
        /// 获取商品类别列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetGoodsClsList()
        {
            // Takes no parameters, in the same way as GetBranchList.
            return base.QueryData("cmer_pr_get_cls_list");
        }
        /// <summary>
        /// 销售管理
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSaleManagement(CallOfflineDTO req)
        {
            // AdtFrom and AdtTo are converted with Convert.ToDateTime before binding. A null value
            // becomes DateTime.MinValue, and text that does not parse throws before any database
            // call.
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                              new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num},
                              new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@BranchFlag",Value =req.BranchFlag}
            };
            // The result sets go back to the caller unchanged.
            return base.QueryData("cmer_pr_rpt_Sale_manage_get", dbPars);
        }

        /// <summary>
        /// 销售管理
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSaleManagementZST(CallOfflineDTO req)
        {
            // Differs from GetSaleManagement in two ways: it adds @tempflag and leaves out
            // @BranchFlag, and it calls a different procedure.
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =20, ParameterName = "@tempflag",Value =req.TempFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                              new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num}
            };
            return base.QueryData("cmer_pr_rpt_Sale_manage_temp_get", dbPars);
        }

        /// <summary>
        /// 销售达成
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSaleReach(CallOfflineDTO req)
        {
            // Sends the same date, branch, group, class and level fields as GetSaleManagement,
            // without BranchFlag.
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                              new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num}
            };
            return base.QueryData("cmer_pr_rpt_Sale_manage_analyse_get", dbPars);
        }

        /// <summary>
        /// 货场销售
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetFreightYard(CallOfflineDTO req)
        {
            // The dates are bound straight from the request, without the Convert.ToDateTime step
            // used by the methods above. The parameter names are PascalCase.
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@AdtFrom",Value = req.AdtFrom},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@AdtTo",Value = req.AdtTo},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =300, ParameterName = "@AsBranchno",Value = req.AsBranchno}
            };
            return base.QueryData("cmer_pr_rpt_allp_info", dbPars);
        }
        /// <summary>
        /// 货道销售
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetPriceBelt(CallOfflineDTO req)
        {
            // Same as GetFreightYard plus @AsClsno. The branch and class lists are each
            // VarChar(300).
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@AdtFrom",Value = req.AdtFrom},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@AdtTo",Value = req.AdtTo},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =300, ParameterName = "@AsBranchno",Value = req.AsBranchno},
                              new DbPars() { SqlDbType = SqlDbType.VarChar,Size =300, ParameterName = "@AsClsno",Value = req.AsClsno}
            };
            return base.QueryData("cmer_pr_rpt_ppline_info", dbPars);
        }

        /// <summary>
        /// 客户分析
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GuestsAnalysis(CallOfflineDTO req)
        {
            // The date fields are converted as in GetSaleManagement. BranchFlag goes in as
            // VarChar(11) under the lower-case name @branchflag.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                               new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =11, ParameterName = "@branchflag",Value =req.BranchFlag}
            };
            return base.QueryData("cmer_pr_rpt_custnum_analyse_get", dbPars);
        }
        /// <summary>
        /// 商品库存状况分析
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet StockAnalysis(CallOfflineDTO req)
        {
            // Only the start date is sent. @li_day carries Li_Day as an integer, and there is no
            // end date.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                               new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num},
                               new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@li_day",Value =req.Li_Day},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =11, ParameterName = "@branchflag",Value =req.BranchFlag}
                              };
            return base.QueryData("cmer_pr_rpt_stock_analyse_get", dbPars);
        }
        /// <summary>
        /// 货场分析
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet FreightYardAnalysis(CallOfflineDTO req)
        {
            // The date conversions and filters are the same as in GetSaleReach, with @dateflag
            // placed after @groupflag. Parameter order does not matter when names are bound.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@groupflag",Value =req.GroupFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value =req.DateFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                               new DbPars() { SqlDbType = SqlDbType.Int,Size =11, ParameterName = "@level_num",Value =req.Level_Num}
                              };
            return base.QueryData("cmer_pr_rpt_rhc_analyse_get", dbPars);
        }

        /// <summary>
        /// 价格带分析
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet PriceZoneAnalysis(CallOfflineDTO req)
        {
            // Sends dates, the date flag, the branch list and the item class, without group or
            // level fields.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno}
                              };
            return base.QueryData("cmer_pr_rpt_pricezone_analyse_get", dbPars);
        }

        /// <summary>
        /// 价格带分析-价格详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet PriceZoneAnalysisDetail(CallOfflineDTO req)
        {
            // Extends PriceZoneAnalysis with SalePrice, which picks the price zone, and OperType.
            // Both are bound as Decimal.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =2, ParameterName = "@dateflag",Value = req.DateFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno},
                               new DbPars() { SqlDbType = SqlDbType.Decimal,Size =10, ParameterName = "@SalePrice",Value =req.SalePrice},
                               new DbPars() { SqlDbType = SqlDbType.Decimal,Size =20, ParameterName = "@OperType",Value =req.OperType}
                              };
            return base.QueryData("cmer_pr_rpt_pricezone_analyse_get_detail", dbPars);
        }

        /// <summary>
        /// 热销商品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSaleWellItem(CallOfflineDTO req)
        {
            // Sends only the date range, the branch list and the item class.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno}
                              };
            return base.QueryData("cmer_pr_rpt_salewell_item_get", dbPars);
        }

        /// <summary>
        /// 滞销商品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSaleUnItem(CallOfflineDTO req)
        {
            // Takes the same four inputs as GetSaleWellItem but calls the unsold-items procedure.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno}
                              };
            return base.QueryData("cmer_pr_rpt_unsale_item_get", dbPars);
        }

        /// <summary>
        /// 例外商品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetFilterItem(CallOfflineDTO req)
        {
            // Takes no dates. The filter list is chosen by branch, item number and TypeFlag.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =50, ParameterName = "@item_no",Value =req.ItemNo},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =10, ParameterName = "@TypeFlag",Value =req.TypeFlag}
                              };
            return base.QueryData("cmer_pr_rpt_item_filter_get", dbPars);
        }

        /// <summary>
        /// 新品销售
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetNewItem(CallOfflineDTO req)
        {
            // Same four inputs as GetSaleWellItem, sent to the new-items procedure.
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_from",Value = Convert.ToDateTime(req.AdtFrom)},
                               new DbPars() { SqlDbType = SqlDbType.DateTime,Size =100, ParameterName = "@adt_to",Value = Convert.ToDateTime(req.AdtTo)},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =15, ParameterName = "@ItemClsno",Value =req.ItemClsno}
                              };
            return base.QueryData("cmer_pr_rpt_new_item_get", dbPars);
        }

        /// <summary>
        /// 配置商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet SetFilterItem(CallOfflineDTO req)
        {
            // Writes a filter entry. The item number goes in as @itemno, not @item_no as in
            // GetFilterItem, and OperType is passed as VarChar(10).
            DbPars[] dbPars = {
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =1000, ParameterName = "@branch_no",Value = req.AsBranchno},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =50, ParameterName = "@itemno",Value =req.ItemNo},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =10, ParameterName = "@TypeFlag",Value =req.TypeFlag},
                               new DbPars() { SqlDbType = SqlDbType.VarChar,Size =10, ParameterName = "@OperType",Value =req.OperType}
                              };
            return base.QueryData("cmer_pr_rpt_item_filter_set", dbPars);
        }




        /// <summary>
        /// 汇总Boss分析表
        /// </summary>
        /// <returns>影响行数</returns>
        public int ExecEeportSummary()
        {
            // Runs the summary procedure without parameters and returns the helper's row count.
            return base.ExecuteNonQuery("pr_kmcommunity_kmadv_report", null, false, false, true);
        }


        /// <summary>
        /// 关掉汇总boss
        /// </summary>
        public int ColseEeportSummary()
        {
            // Runs the matching kill procedure. It is meant to be called while a summary started
            // by ExecEeportSummary is still running.
            return base.ExecuteNonQuery("pr_kmcommunity_kmadv_report_killpid", null, false, false, true);
        }
        #endregion

        #region 商城
        /// <summary>
        /// 商城-商品条件查询
        /// </summary>
        /// <param name="paramModel"></param>
        /// <returns></returns>   
        public DataSet MPCloudOrderDataCall(MPCloudOrderModel paramModel)
        {
            // Each string field is trimmed with ?., so null stays null and "  A1 " becomes "A1".
            // BeginDate and EndDate are not trimmed, and OperDate, ValidityDate, DepositAmt,
            // CurrentPage and PageSize are passed as their own types.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@PageName",Value = paramModel.PageName?.Trim() },
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@SheetType",Value =paramModel.SheetType?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 80, ParameterName = "@GetType",Value =paramModel.GetType?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,ParameterName = "@OperId", Value = paramModel.OperId?.Trim() },
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@BranchOperId", Value = paramModel.BranchOperId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@BranchId", Value = paramModel.BranchId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@ShelfId", Value = paramModel.ShelfId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@VoucherId", Value = paramModel.VoucherId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@Id", Value = paramModel.Id?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,  ParameterName = "@OperDate", Value = paramModel.OperDate},
                              new DbPars() { SqlDbType = SqlDbType.DateTime,  ParameterName = "@ValidityDate", Value = paramModel.ValidityDate},
                              new DbPars() { SqlDbType = SqlDbType.Char, Size = 3,  ParameterName = "@ApproveFlag", Value = paramModel.ApproveFlag?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@BeginDate", Value = paramModel.BeginDate},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@EndDate", Value = paramModel.EndDate},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 40,  ParameterName = "@ItemId",Value = paramModel.ItemId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 40,  ParameterName = "@ItemName",Value = paramModel.ItemName?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 1000,  ParameterName = "@ItemClsId",Value = paramModel.ItemClsId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000,  ParameterName = "@ItemList", Value = paramModel.ItemList?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 1000,  ParameterName = "@SearchText", Value = paramModel.SearchText?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20,  ParameterName = "@Year", Value = paramModel.Year?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 10, ParameterName = "@Page", Value = paramModel.Page?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 50,  ParameterName = "@Pwd", Value = paramModel.Pwd?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.Decimal, Size = 20,  ParameterName = "@DepositAmt", Value = paramModel.DepositAmt},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@DCBranchId", Value = paramModel.DCBranchId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@YHTemplateId", Value = paramModel.YHTemplateId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@SupplierId", Value = paramModel.SupplierId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 30,  ParameterName = "@PQTemplateId", Value = paramModel.PQTemplateId?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000,  ParameterName = "@FunctionIdList", Value = paramModel.FunctionIdList?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.Char, Size = 3,  ParameterName = "@SaveFlag", Value = paramModel.SaveFlag?.Trim()},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11,  ParameterName = "@CurrentPage", Value = paramModel.CurrentPage},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11,  ParameterName = "@PageSize", Value = paramModel.PageSize}
            };
            // Passes three flags to the QueryData overload, a different combination from the other
            // DataSet calls here.
            return base.QueryData("KMCommunity_Pr_Store_Business", dbParas, false, true, true);
        }

        #endregion

        #region 可视化大屏

        /// <summary>
        /// 餐饮BI相关数据
        /// </summary>
        /// <returns></returns>   
        public DataSet VisualizationFoodDataCall(CallOfflineScreenDTO req)
        {
            // CustId is bound as Int. The request's BranchNos is sent under the name @BranchIds.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 20, ParameterName = "@CustId",Value =req.CustId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 800, ParameterName = "@BranchIds",Value = req.BranchNos},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@DataType",Value = req.DataType}
            };
            // Returns the catering statistics result sets unchanged.
            return base.QueryData("KM_BI_MData_Statistics_CY", dbParas); 
        }



        /// <summary>
        /// 零售BI相关数据
        /// </summary>
        /// <returns></returns>   
        public DataSet VisualizationRetailDataCall(CallOfflineScreenDTO req)
        {
            // The retail variant has no CustId and sends BranchNos as @BranchNo.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 800, ParameterName = "@BranchNo",Value = req.BranchNos},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@DataType",Value = req.DataType}
            };
            return base.QueryData("KM_BI_MData_Statistics_Ls", dbParas);
        }

        /// <summary>
        /// 零售BI汇总数据
        /// </summary>
        /// <returns></returns>   
        public DataSet VisualizationRetailDataSummary()
        {
            // Takes no parameters. It runs the retail summary procedure and returns its result
            // sets.
            return base.QueryData("KM_BI_MData_Statistics_set_Ls");
        }
        #endregion

        #region 商品分析
        public DataSet GetBranchStock(SupplyRepotModel repotmodel)
        {
            // Supplier and branch filters with paging. @TotalSize is bound as an input parameter
            // with value 0, so no total is read back.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@SupplierId",Value = repotmodel.SupplierId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@BranchId",Value =repotmodel.BranchId},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@PageSize",Value = repotmodel.PageSize},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@CurrentPage",Value = repotmodel.CurrentPage},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@TotalSize",Value = 0}//输入参数
            };
            // The caller gets only the DataSet. Any total the procedure reports has to be read
            // from its result tables.
            return base.QueryData("kmsupply_pr_get_branchStock", dbParas);
        }

        public DataSet GetBranchSale(SupplyRepotModel repotmodel)
        {
            // Same as GetBranchStock plus a StartDate/EndDate range, both sent as VarChar(20)
            // text.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@SupplierId",Value = repotmodel.SupplierId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 200, ParameterName = "@BranchId",Value =repotmodel.BranchId},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@StartDate",Value =repotmodel.StartDate},
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@EndDate",Value =repotmodel.EndDate},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@PageSize",Value = repotmodel.PageSize},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@CurrentPage",Value = repotmodel.CurrentPage},
                              new DbPars() { SqlDbType = SqlDbType.Int, Size = 11, ParameterName = "@TotalSize",Value = 0}//输入参数
            };
            return base.QueryData("kmsupply_pr_get_branchSale", dbParas);
        }
        #endregion


        #region 导出至csv文本

        /// <summary>
        /// 对外数据调用
        /// </summary>
        /// <returns></returns>   
        public bool LoanDataCall(string file, string procedureName, string merchantno, bool needSeparate, string startTime = null, string endTime = null)
        {
            // The merchant number is always sent. procedureName comes from the caller, so this
            // method can run any procedure that accepts these parameters.
            var dbParams = new List<DbPars>
			{
				new DbPars // 请求商户
				{
					         SqlDbType = SqlDbType.VarChar, 
                             Size = 200,
					         ParameterName = "@merchantno", 
                             Value = merchantno
				}
			};
            // The date range is bound only when needSeparate is true. When it is false, startTime
            // and endTime are ignored even if they are set.
            if (needSeparate)
            {
                dbParams.Add(new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size = 200,
                    ParameterName = "@begin_date",
                    Value = startTime
                });
                dbParams.Add(new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size = 200,
                    ParameterName = "@end_date",
                    Value = endTime
                });
            }

            int rows;
            string lastRowData;
            // Streams the procedure's rows into the CSV file at the given path. The row count and
            // the last row are discarded, and only the helper's bool result is returned.
            return _dbDataSourceHelper.WriteCSVFlie(_currCustConStr.Value, procedureName, CommandType.StoredProcedure, dbParams.ToArray(), file, out rows, out lastRowData);
        }

        #endregion

        #region 餐饮数据统一上传
        /// <summary>
        /// 餐饮数据统一上传
        /// </summary>
        /// <param name="dataUploadModel"></param>
        /// <param name="lastTimeStamp"></param>
        /// <returns></returns>
        public DataSet CateringDataUpload(DataUploadModel dataUploadModel, out string lastTimeStamp)
        {
            // @LastTimeStamp is output-only with room for 100 characters. The caller reads it to
            // resume the next upload from where this one stopped.
            var dbPars = new List<DbPars>
            {
                new DbPars {SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@Type", Value = dataUploadModel.Type},
                new DbPars {SqlDbType = SqlDbType.Int, ParameterName = "@Custid", Value = dataUploadModel.CustId},
                new DbPars {SqlDbType = SqlDbType.Int, ParameterName = "@Size", Value = dataUploadModel.Size},
                new DbPars {SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@TimeStamp", Value = dataUploadModel.TimeStamp},
                new DbPars {SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@LastTimeStamp", Direction = ParameterDirection.Output},
                new DbPars {SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@TimeBegin", Value = dataUploadModel.TimeBegin},
                new DbPars {SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@TimeEnd", Value = dataUploadModel.TimeEnd}
            };

            // The configuration lookup runs only for product code 1, because && short-circuits.
            // For every other code it never happens.
            var isSendHQRequst = false;
            // For product 1, a branch type that IsBranchTypeHQOrSingle accepts switches on the
            // branch parameter.
            if(_sysLogChannel.productCode == "1" && BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
            {
                isSendHQRequst = true;
            }

            
            //新老库兼容
            if (isSendHQRequst
                || _sysLogChannel.productCode == "20"
                || _sysLogChannel.productCode == "28"
                || _sysLogChannel.productCode == "25"
                )
            {
                // Sent only for the cases selected above: product 1 with that branch type, or
                // products 20, 28 and 25. The procedure version for the other products takes no
                // @branchNo.
                dbPars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 10, ParameterName = "@branchNo", Value = dataUploadModel.BranchNo });

            }

            object[] lastTimeStampOutParam;
            // Uses the helper overload that returns the output values in lastTimeStampOutParam,
            // and passes two true flags.
            var dataSet = _dbDataSourceHelper.QueryData(_currCustConStr.Value, "kmbossreport_pr_sync_data", out lastTimeStampOutParam, dbPars.ToArray(), CommandType.StoredProcedure, true, true);

            // A null array or a null first element gives a null lastTimeStamp. Otherwise the first
            // output value is converted to a string.
            lastTimeStamp = lastTimeStampOutParam == null || lastTimeStampOutParam[0] == null ? null : lastTimeStampOutParam[0].ToString();

            return dataSet;
        }


        #region 是否持久化RowVersion
        /// <summary>
        /// 是否持久化RowVersion
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public int InsertUpdateRowVersionTimestamp(string branchNo,string timestamp)
        {
            // The SQL template path comes from the ERP item settings for this product code.
            string sqlFile = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode).InsertUpdateRowVersionTimestamp;

            // With no path configured, the method logs an error and returns 0 without touching the
            // database.
            if (String.IsNullOrEmpty(sqlFile))
            {
                SysLogHelper.Error(_sysLogChannel, "餐饮bill同步", "配置项InsertUpdateRowVersionTimestamp为空", "");
                return 0;
            }

            // Leading and trailing slashes and backslashes are stripped, so the setting is treated
            // as a path relative to the service directory.
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(sqlFile.Trim('\\').Trim('/')), false);

            // Single quotes in each value are doubled, the T-SQL escaping for a quote inside a
            // string literal. The values then replace {0} and {1} in the template, and the result
            // runs as SQL text. A null value is formatted as an empty string.
            return base.ExecuteNonQuery(string.Format(sql, branchNo?.Replace("'", "''"), timestamp?.Replace("'", "''")),null, true);
        }
        #endregion

        /// <summary>
        /// 汇总Boss分析表
        /// </summary>
        /// <returns>影响行数</returns>
        public int BossSummary()
        {
            // Runs the summary procedure with the configured summary timeout instead of the
            // helper's default timeout.
            return _dbDataSourceHelper.ExecuteNonQueryWithTimeout(_currCustConStr.Value, "kmboss_pr_count_all_data", AppConfigHelper._dbSummaryTimeOut);
        }

        /// <summary>
        /// 零售数据统一上传
        /// </summary>
        /// <param name="dataUploadModel"></param>
        /// <param name="lastTimeStamp"></param>
        /// <returns></returns>
        public DataSet RetailDataUpload(DataUploadModel dataUploadModel, out string lastTimeStamp)
        {
            // The retail upload sends no branch or time-window parameters, unlike
            // CateringDataUpload. @LastTimeStamp is still returned as an output value.
            var dbPars = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@Type", Value = dataUploadModel.Type },
                new DbPars { SqlDbType = SqlDbType.Int, ParameterName = "@Custid", Value = dataUploadModel.CustId },
                new DbPars { SqlDbType = SqlDbType.Int, ParameterName = "@Size", Value = dataUploadModel.Size },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@TimeStamp", Value = dataUploadModel.TimeStamp },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@LastTimeStamp", Direction = ParameterDirection.Output }
            };

            var cmdText = "kmbossreport_pr_sync_data";
            // An exact, case-sensitive match on "ItemStockLy" switches to the _ly procedure. Every
            // other type uses the shared sync procedure.
            if (dataUploadModel.Type== "ItemStockLy")
            {
                cmdText = "kmbossreport_pr_sync_data_ly";
            }
            object[] lastTimeStampOutParam;
            // The output values come back in the array, and the timestamp is extracted exactly as
            // in CateringDataUpload.
            var dataSet = _dbDataSourceHelper.QueryData(_currCustConStr.Value, cmdText, out lastTimeStampOutParam, dbPars.ToArray(), CommandType.StoredProcedure, true, true);

            lastTimeStamp = lastTimeStampOutParam == null || lastTimeStampOutParam[0] == null ? null : lastTimeStampOutParam[0].ToString();

            return dataSet;
        }
        #endregion 

        #region 数据统一上传(针对零售和餐饮)

        #region 读取待处理的订单（总部下发）
        /// <summary>
        /// 读取待处理的订单（总部下发）
        /// </summary>
        /// <returns></returns>
        public List<DealOrderModel> GetSupplyOrderUnDealList()
        {
            // Takes no parameters. The rows are mapped to DealOrderModel.
            return base.QueryData<DealOrderModel>("kmmicro_pr_get_supplyorder");
        }
        #endregion

        #region 删除总部下发的未处理订单
        /// <summary>
        /// 删除总部下发的未处理订单
        /// </summary>
        /// <param name="id">以总部的订单Id为唯一标识</param>
        /// <returns>影响行数</returns>
        public int DeleteSupplyOrderUnDeal(long id)
        {
            // The order Id is bound as BigInt, matching the long parameter.
            var dataParams = new DbPars[]
            {
                new DbPars {SqlDbType = SqlDbType.BigInt, ParameterName = "@Id", Value = id}
            };

            // Returns the count reported by the helper. The same flag pattern is used by the Boss
            // summary calls.
            return base.ExecuteNonQuery("kmmicro_pr_set_supplyorder", dataParams, false, false, true);
        }
        #endregion

        #region 总部订单数据统一上传
        /// <summary>
        /// 数据统一上传
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="custId">客户Id</param>
        /// <param name="orderId">订单Id</param>
        /// <returns></returns>
        public DataSet SupplyOrderDataUpload(string type, int custId, string orderId)
        {
            // OrderId is text even though DeleteSupplyOrderUnDeal takes a numeric Id. Type picks
            // what the procedure syncs.
            var dbPars = new List<DbPars>
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 30, ParameterName = "@Type", Value = type },
                new DbPars { SqlDbType = SqlDbType.Int, ParameterName = "@CustId", Value = custId },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@OrderId", Value = orderId }
            };

            // Calls the helper directly, with no output parameters, and returns the result sets.
            return _dbDataSourceHelper.QueryData(_currCustConStr.Value, "kmmicro_pr_sync_order", dbPars.ToArray(), CommandType.StoredProcedure, true);
        }
        #endregion

        #endregion

        #region 微信翻译
        public List<MsgToTemplate> GetMsgToTemplateList()
        {
            // Takes no parameters. The rows are mapped to MsgToTemplate.
            return base.QueryData<MsgToTemplate>("weixin_pr_get_msg");
        }

        public int DeleteMsgToTemplate(decimal id)
        {
            // The Id is Decimal, matching the method's parameter type.
            var dbPars = new DbPars[]
            {
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@Id", Value = id }
            };
            // Returns the helper's result for the delete procedure.
            return base.ExecuteNonQuery("weixin_pr_del_msg", dbPars);
        }
        #endregion
        #region 订单消息
        public List<OrderMessage> GetOrderMessage()
        {
            // DateDiff(dd) counts day boundaries crossed. A message created three calendar days
            // ago at any hour gives 3 and is included, while one created four days ago gives 4 and
            // is left out. Only rows with Status 0 are returned.
            string sql = "select * from kmmicro_t_order_message where Status=0 and DateDiff(dd,CreateTime,getdate())<=3";
            return QueryData<OrderMessage>(sql, null, true, true);
        }
        public void SetOrderMessageStatus(string id, int status)
        {
            // Nothing runs for an empty Id or for a status of 0 or less, so this method cannot
            // reset a message back to status 0.
            if (!String.IsNullOrEmpty(id) && status > 0)
            {
                DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@Id",Value =id},
                              new DbPars() { SqlDbType = SqlDbType.Int,ParameterName = "@Status", Value = status }
                              };
                // Parameterised SQL text. Id is VarChar(500) and must equal the stored Id exactly.
                ExecuteNonQuery("update kmmicro_t_order_message set Status=@Status where Id=@Id", dbParas, true);
            }
        }
        public void TryDeleteErrorTrigger(string msg)
        {
            // The trigger is dropped only when the error text contains both the table name and the
            // duplicate-key phrase. The existence check means the statement also runs when the
            // trigger is already gone.
            if (!String.IsNullOrEmpty(msg)
                && msg.Contains("Weixin_Msgto") && msg.Contains("插入重复键"))
                ExecuteNonQuery("if exists(select 1 from sysobjects where name = 'Weixin_MSG_TO_temp') begin drop trigger Weixin_MSG_TO_temp; end", null, true);
        }
        #endregion 


        #region ss_pr_job_get_ysdata



        /// <summary>
        /// 对外数据调用
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="fileName"></param>
        /// <param name="maxRows"></param>
        /// <param name="lastRowData"></param>
        /// <returns></returns>
        public bool WriteCSVFlie(string sql, string fileName, out int maxRows, out string lastRowData)
        {
            // Runs caller-supplied SQL text with no parameters. maxRows and lastRowData are passed
            // straight back from the helper.
            return _dbDataSourceHelper.WriteCSVFlie(_currCustConStr.Value, sql, CommandType.Text, null, fileName, out maxRows, out lastRowData);
        }

        #endregion

        #region 手账王工具新增
        /// <summary>
        /// 读取表里的主键（带主键）
        /// 获取表里带主键的字段
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DataSet GetTablePrimaryColumnsWithIdentity(string table)
        {
            // Lists every column of the named user table. keyno holds the column's position in the
            // primary key, or 0 when the column is not part of it. The sort uses the raw c.keyno,
            // not the isnull alias, so non-key columns (NULL) sort first in SQL Server, and key
            // columns follow in key order. IsIdentity is 1 for an identity column.
            string sql = @"SELECT a.colorder,a.name,COLUMNPROPERTY(a.id,a.name,'IsIdentity')IsIdentity,isnull(c.keyno,0)keyno
                    FROM syscolumns a
                    inner join sysobjects b on a.id=b.id and b.xtype='U' and b.name<>'dtproperties'
                    left join sysindexkeys c on c.id = a.id and c.colid=a.colid and c.indid=(select indid from sysindexes where name=(SELECT name FROM sysobjects where xtype='PK' and parent_obj=a.id))
                    where b.name=@table
                    order by c.keyno";
            DbPars[] dbPars = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@table",Value = table }
                              };
            // The table name is bound as a parameter and is only compared against b.name, so it is
            // never concatenated into the SQL.
            return base.QueryData(sql, dbPars, true, false, false);
        }

        #endregion
        #region Api调用
        /// <summary>
        /// 查询店长
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<Model.Erp.Other.Operator> SelectOperatorData(string key)
        {
            // A blank key is sent as "", in a VarChar(50) parameter.
            DbPars[] dbParas = {
                              new DbPars() { SqlDbType = SqlDbType.VarChar, Size =50, ParameterName = "@OperId",Value = !String.IsNullOrWhiteSpace(key)?key:""}
                              };
            return base.QueryData<Model.Erp.Other.Operator>("pr_kmcommunity_boss_get_operinfo", dbParas);
        }
        public DataSet GetOperGrantInfo(string operid)
        {
            // The operator id is passed as given, in a VarChar(500) parameter.
            DbPars[] dbParas = {
                               new DbPars() { SqlDbType = SqlDbType.VarChar, Size =500, ParameterName = "@OperId",Value = operid}
                               };
            return base.QueryData("pr_kmcommunity_boss_get_oper_grant", dbParas);
        }

        /// <summary>
        /// Returns the string "1" when the stored last summary date falls on today's date, and "0"
        /// otherwise. Only product code 24 ever queries the database.
        /// </summary>
        public string GetBossSummaryStatus(SysLogChannel sysLogChannel)
        {
            string sql = string.Empty;
            // Every other product code leaves sql empty, and the method returns "0" without a
            // query.
            if (sysLogChannel.productCode == "24")
            {
                sql = @"if exists(select 1 from sysobjects where name = 'sys_t_system') begin SELECT sys_var_value FROM sys_t_system WHERE sys_var_id = 'BossCountLastDate' end";
            }
            if (!string.IsNullOrWhiteSpace(sql))
            {
                // The query goes through a BaseDI instance built from the channel passed as an
                // argument, not from this object's own channel.
                string endDatesql = ObjectFactoryHelper<BaseDI>.GetInstrance(sysLogChannel).ExecuteScalar<string>(sql, null, true, true, false);
                if (!string.IsNullOrWhiteSpace(endDatesql))
                {
                    // Only the calendar day is compared. A stored value for today at any time
                    // returns "1", and yesterday's returns "0". Text that does not parse as a date
                    // throws.
                    if (Convert.ToDateTime(endDatesql).ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        return "1";
                    }
                    // A stored date from any other day counts as not summarised.
                    return "0";
                }
            }
            // This is also the result when the setting row or the sys_t_system table is missing,
            // because the scalar is then blank.
            return "0";
        }

        /// <summary>
        /// Returns true only for product code 24, and only when sys_t_system holds a non-empty
        /// kmmicro_custid value.
        /// </summary>
        public bool GetWPTStatus(SysLogChannel sysLogChannel)
        {
            string sql = string.Empty;
            if (sysLogChannel.productCode == "24")
            {
                // The existence check keeps the query from failing on databases without
                // sys_t_system. In that case the scalar is blank and the method returns false.
                sql = @"if exists(select 1 from sysobjects where name = 'sys_t_system') begin SELECT sys_var_value FROM sys_t_system WHERE sys_var_id = 'kmmicro_custid' and sys_var_value<>'' end";
            }
            if (!string.IsNullOrWhiteSpace(sql))
            {
                string endDatesql = ObjectFactoryHelper<BaseDI>.GetInstrance(sysLogChannel).ExecuteScalar<string>(sql, null, true, true, false);
                if (!string.IsNullOrWhiteSpace(endDatesql))
                {
                    // Any non-blank value counts as enabled. The value itself is not checked
                    // further.
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
