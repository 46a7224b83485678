/*
 * Reads download data, system settings and paged app lists from the database, and deletes rows by
 * a key value, all through the query helpers of the BaseDI base class. Most public methods turn
 * request fields into a DbPars array, replacing blank strings with fixed defaults, and run one
 * stored procedure whose rows are mapped into the returned model list. Some methods choose between
 * procedure variants by reading _sysLogChannel.productCode. The paged APP methods call
 * _dbDataSourceHelper directly with the current customer connection string and return output
 * values through their obj argument. DeleteRowByColumn is the only method that builds SQL text,
 * and it checks the table and column names with IsSqlName first.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

namespace Selrolio.DI.PDA
{
    /// <summary>
    /// PDA 调用类
    /// </summary>
    public partial class PDADI : BaseDI
    {

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="sysLogChannel">系统相关日志的记录通道</param>
        public PDADI(SysLogChannel sysLogChannel)
            : base(sysLogChannel)
        {

        }

        /// <summary>
        /// 根据指定的字段值去删除它所在的表的所有记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columnName">字段名</param>
        /// <param name="sheetNo">字段值</param>
        /// <returns>返回受影响的行数</returns>
        public int DeleteRowByColumn(string tableName, string columnName, string sheetNo)
        {
            //如果为空，则直接返回
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                // A null, empty or whitespace-only key returns 0 before any SQL is built. The
                // caller gets the same result as a delete that matched no rows, so a 0 return does
                // not show whether the database was reached.
                return 0;
            }

            //表名和字段名只允许标识符字符
            if (!IsSqlName(tableName) || !IsSqlName(columnName))
            {
                // The table and column names are put into the SQL text itself, not passed as
                // parameters, so they must pass the IsSqlName pattern first. A name that fails
                // returns 0, which again looks the same as a delete that matched nothing.
                return 0;
            }

            //生成SQL语句
            string sqlStr = string.Format("delete from {0} where {1}=@sheetNo", tableName, columnName);

            //定义参数
            DbPars[] pars =   {
                                  new DbPars
                                  {
                                      // Only Size, name and value are set here. Every other string
                                      // parameter in this class also sets SqlDbType.VarChar, so
                                      // the type of this one is whatever DbPars uses when
                                      // SqlDbType is left unset.
                                      Size = 500,
                                      ParameterName = "@sheetNo",
                                      Value = sheetNo
                                  }
                              };

            //执行调用
            return ExecuteNonQuery(sqlStr, pars, true);

        }

        /// <summary>
        /// 判断是否为合法的表名或字段名
        /// </summary>
        private static bool IsSqlName(string name)
        {
            // Accepts one or more word characters, dots and square brackets, with nothing else
            // from start to end. For example "dbo.[t_sheet]" passes, "t sheet" fails on the space,
            // and "" fails because + needs at least one character. The null check comes first
            // because Regex.IsMatch throws on a null input. In .NET, \w also matches underscores
            // and non-ASCII letters.
            return name != null && Regex.IsMatch(name, @"^[\w.\[\]]+$");
        }

        /// <summary>
        /// 得到指定系统参数
        /// </summary>
        /// <param name="sys_var_id">系统参数id</param>
        /// <returns>string</returns>
        public string GetSystSystem(string sys_var_id)
        {
            //定义参数
            DbPars[] pars =   {
                                  new DbPars
                                      {
                                          // A blank id is sent as an empty string, not null, so
                                          // the query always runs with a real value. The parameter
                                          // is VarChar with a size of 50.
                                          SqlDbType = SqlDbType.VarChar,
                                          Size = 50,
                                          ParameterName = "@sys_var_id",
                                          Value = string.IsNullOrWhiteSpace(sys_var_id) ? "" : sys_var_id
                                      }
                              };

            //定义SQL语句
            string sqlStr = "SELECT sys_var_value FROM sys_t_system WHERE sys_var_id = @sys_var_id";
            // The single value from sys_var_value is returned as a string. The ExecuteScalar
            // helper decides what comes back when no row has this sys_var_id.
            return this.ExecuteScalar<string>(sqlStr, pars, true);
        }

        /// <summary>
        /// 得到指定系统参数
        /// </summary>
        /// <param name="id">系统参数id</param>
        /// <returns>string</returns>
        public string GetSysSetting(string id)
        {
            //定义参数
            DbPars[] pars =   {
                                  new DbPars
                                      {
                                          // This is the same pattern as GetSystSystem, but it
                                          // reads the value column of SysSetting keyed by id. The
                                          // two methods read different tables and cannot stand in
                                          // for each other.
                                          SqlDbType = SqlDbType.VarChar,
                                          Size = 50,
                                          ParameterName = "@id",
                                          Value = string.IsNullOrWhiteSpace(id) ? "" : id
                                      }
                              };

            //定义SQL语句
            string sqlStr = "SELECT value FROM SysSetting WHERE id = @id";
            // The same ExecuteScalar<string> call and flags as GetSystSystem, so a missing id is
            // handled in the same way by the helper.
            return this.ExecuteScalar<string>(sqlStr, pars, true);
        }

        /// <summary>
        /// 得到下载时间戳
        /// </summary>
        /// <param name="table_No">表号</param>
        /// <returns></returns>
        public List<DownStamp> GetRowVersion(string table_No)
        {
            // Only the name and value are set, with no SqlDbType or Size, unlike most parameters
            // below. A blank table number becomes "".
            DbPars[] pars =
            {
                new DbPars {ParameterName = "@table_No", Value = string.IsNullOrWhiteSpace(table_No)? "": table_No}
            };

            // This call passes two extra arguments (false, true) that most list methods in this
            // class leave at their defaults. GetRowVersion2 uses the same pair.
            return QueryData<DownStamp>("pda_pr_get_down_stamp", pars, false, true);
        }

        /// <summary>
        /// 得到下载时间戳2
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns></returns>
        public List<DownStampsResponse> GetRowVersion2(DownStampRequset2 req)
        {
            // req is read without a null check, so a null request throws NullReferenceException.
            // Its TableName goes into the same @table_No parameter name that GetRowVersion uses.
            DbPars[] pars =
            {
                new DbPars {ParameterName = "@table_No", Value = string.IsNullOrWhiteSpace(req.TableName)? "": req.TableName}
            };
            // This runs a different procedure from GetRowVersion (pda_pr_get_down_stamps) and maps
            // its rows to DownStampsResponse. The parameter name and argument flags are the same.
            return QueryData<DownStampsResponse>("pda_pr_get_down_stamps", pars, false, true);
        }

        /// <summary>
        /// 得到表bit_branch_info的信息
        /// </summary>
        /// <returns>List<BitBranchInfo></returns>
        public List<BitBranchInfo> GetBitBranchInfoList(BitBranchInfoRequest req)
        {
            // A blank row_version becomes "-1", while blank branch, date and id fields elsewhere
            // become "". This "-1" default is the same in every row_version method in this class.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };
            // The exact string "22" is tested before the series check below, so a product code of
            // "22" always gets the ys_ procedure, even if IsWXAllSerie would also accept it.
            if (_sysLogChannel.productCode == "22")
            {
                return QueryData<BitBranchInfo>("ys_pr_get_branch_info", pars);
            }
            else
            {
                // Any other code in the series that ProductCodeType.IsWXAllSerie accepts gets the
                // cyravan_ variant. All remaining codes fall through to the default pda_
                // procedure. Both calls take the same single @row_version parameter.
                if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                    return QueryData<BitBranchInfo>("cyravan_pr_get_branch_info", pars);
                else
                    return QueryData<BitBranchInfo>("pda_pr_get_branch_info", pars);
            }


        }

        /// <summary>
        /// 得到表bit_client_info的信息
        /// </summary>
        /// <returns>List<BitClientInfo></returns>
        public List<BitClientInfo> GetBitClientInfoList(BitClientInfoRequest req)
        {
            // This uses the same @row_version parameter as the branch list, with the same "-1"
            // default for a blank value.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // Unlike the branch, item and unit lists, this list has only one procedure and does
            // not depend on productCode.
            return QueryData<BitClientInfo>("pda_pr_get_client_info", pars);
        }

        /// <summary>
        /// 得到表bit_cust_price的信息
        /// </summary>
        /// <returns>List<BitCustPrice></returns>
        public List<BitCustPrice> GetBitCustPriceList(BitCustPriceRequest req)
        {
            // Customer prices are filtered only by row_version. No branch parameter is sent.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // Like the other list methods, this uses the two-argument QueryData overload, so the
            // helper's default flags apply.
            return QueryData<BitCustPrice>("pda_pr_get_cust_price", pars);
        }

        /// <summary>
        /// 得到表pda_bit_item_barcode的信息
        /// </summary>
        /// <returns>List<BitItemBarcode></returns>
        public List<BitItemBarcode> GetBitItemBarcodeList(BitItemBarcodeRequest req)
        {
            // Barcodes are also filtered only by row_version, with "-1" for a blank value.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // This is the PDA barcode procedure. The paged app version is GetAllItemBarcodeList,
            // which calls a different procedure.
            return QueryData<BitItemBarcode>("pda_pr_get_item_barcode", pars);
        }

        /// <summary>
        /// 得到表bit_item_info的信息
        /// </summary>
        /// <returns>List<BitItemInfo></returns>
        public List<BitItemInfo> GetBitItemInfoList(BitItemInfoRequest req)
        {
            // This builds the same single row_version parameter as GetBitItemUnitList, and both
            // methods branch on the product series in the same way.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // There is no special "22" case here, unlike GetBitBranchInfoList. Only the
            // IsWXAllSerie test picks between the cyravan_ and pda_ procedures.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                return QueryData<BitItemInfo>("cyravan_pr_get_item_info", pars);
            else
                return QueryData<BitItemInfo>("pda_pr_get_item_info", pars);
        }

        /// <summary>
        /// 得到所有品名 APP 使用
        /// </summary>
        /// <returns></returns>
        public List<BitItemInfo2> GetAllItemInfoList(BitItemInfoRequest2 req, ref object[] obj)
        {
            // The page index defaults to "-1" here, while the other APP paged methods default to
            // "1". These two input parameters are also declared with Size 250 instead of 50. The
            // paging values stay strings, so a non-numeric page or size is only caught by the
            // database.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 250,
                        ParameterName = "@CurrPageIndex",
                        Value = string.IsNullOrWhiteSpace(req.currpageindex)?"-1":req.currpageindex
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 250,
                        ParameterName = "@PageSize",
                        Value = string.IsNullOrWhiteSpace(req.pagesize)?"10":req.pagesize 
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalPages"
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalRecords"
                    }
                };
            // obj is passed on as out, so this method never reads the value the caller supplied,
            // and the helper replaces it. The @TotalPages and @TotalRecords output parameters are
            // declared without values, and the helper fills them. The call bypasses the base
            // QueryData and names the connection string _currCustConStr.Value and
            // CommandType.StoredProcedure directly.
            return _dbDataSourceHelper.QueryData<BitItemInfo2>(_currCustConStr.Value, "pda_pr_get_item_info_app", out obj, pars, CommandType.StoredProcedure, true);
        }


        /// <summary>
        /// 得到所有单位 APP 使用
        /// </summary>
        /// <returns></returns>
        public List<BitItemUnit2> GetAllItemUnitList(BitItemUnitRequest2 req, ref object[] obj)
        {
            // A blank page index gives page "1" and a blank page size gives "10". For example, an
            // empty request asks for the first 10 unit rows.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@CurrPageIndex",
                        Value = string.IsNullOrWhiteSpace(req.currpageindex)?"1":req.currpageindex
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@PageSize",
                        Value = string.IsNullOrWhiteSpace(req.pagesize)?"10":req.pagesize 
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalPages"
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalRecords"
                    }
                };
            // This has the same output-parameter and out-obj handling as GetAllItemInfoList, run
            // against pda_pr_get_item_unit_app.
            return _dbDataSourceHelper.QueryData<BitItemUnit2>(_currCustConStr.Value, "pda_pr_get_item_unit_app", out   obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        /// 得到所有条码 APP 使用
        /// </summary>
        /// <returns></returns>
        public List<BitItemBarcode2> GetAllItemBarcodeList(BitItemBarcodeRequest2 req, ref object[] obj)
        {
            // These are the same paging defaults as the unit list. Barcodes take no branch filter.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@CurrPageIndex",
                        Value = string.IsNullOrWhiteSpace(req.currpageindex)?"1":req.currpageindex
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@PageSize",
                        Value = string.IsNullOrWhiteSpace(req.pagesize)?"10":req.pagesize 
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalPages"
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalRecords"
                    }
                };
            // The caller's obj is replaced through out, in the same way as the other APP paged
            // methods.
            return _dbDataSourceHelper.QueryData<BitItemBarcode2>(_currCustConStr.Value, "pda_pr_get_item_barcode_app", out obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        /// 得到所有仓库指定价格 APP 使用
        /// </summary>
        /// <returns></returns>
        public List<BitItemPrice2> GetAllItemPriceList(BitItemPriceRequest2 req, ref object[] obj)
        {
            // Besides paging, this query is narrowed by @branch_no, which is sent as "" when
            // blank. The two output parameters come after the inputs in the array.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@CurrPageIndex",
                        Value = string.IsNullOrWhiteSpace(req.currpageindex)?"1":req.currpageindex
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@PageSize",
                        Value = string.IsNullOrWhiteSpace(req.pagesize)?"10":req.pagesize 
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalPages"
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalRecords"
                    }
                };
            // The warehouse price procedure for the app. The non-paged PDA version is
            // GetBitItemPriceList.
            return _dbDataSourceHelper.QueryData<BitItemPrice2>(_currCustConStr.Value, "pda_pr_get_warehouse_item_price_app", out   obj, pars, CommandType.StoredProcedure, true);
        }


        /// <summary>
        /// 得到供应商商品APP 使用
        /// </summary>
        /// <returns></returns>
        public List<BitItemSup2> GetAllItemSupList(BitItemSupRequest2 req, ref object[] obj)
        {
            // This has the same shape as GetAllItemPriceList: page index "1", page size "10" and
            // branch "" by default, plus the two output values.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@CurrPageIndex",
                        Value = string.IsNullOrWhiteSpace(req.currpageindex)?"1":req.currpageindex
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@PageSize",
                        Value = string.IsNullOrWhiteSpace(req.pagesize)?"10":req.pagesize 
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalPages"
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Direction=ParameterDirection.Output,
                        Size = 50,
                        ParameterName = "@TotalRecords"
                    }
                };
            // The rows map to BitItemSup2, and obj receives what the helper returns for the output
            // parameters.
            return _dbDataSourceHelper.QueryData<BitItemSup2>(_currCustConStr.Value, "pda_pr_get_item_sup_app", out obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        /// 得到表bit_item_price的信息
        /// </summary>
        /// <returns>List<BitItemPrice></returns>
        public List<BitItemPrice> GetBitItemPriceList(BitItemPriceRequest req)
        {
            // This sends both the incremental row_version ("-1" if blank) and the branch ("" if
            // blank). The row_version parameter comes first in the array.
            DbPars[] pars = 
                {
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    } ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // This is the same procedure family as the paged app price call, but here it goes
            // through the base two-argument QueryData.
            return QueryData<BitItemPrice>("pda_pr_get_warehouse_item_price", pars);
        }

        /// <summary>
        /// 得到商品会员价的信息
        /// </summary>
        /// <returns>List<BitItemSmprice></returns>
        public List<BitItemSmprice> GetBitItemSmpriceList(BitItemSmpriceRequest req)
        {
            // These two parameters set only the name and value, with no VarChar type or size,
            // unlike GetBitItemPriceList, which has otherwise the same inputs.
            DbPars[] pars = 
                {
                    new DbPars
                    {
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    } ,
                    new DbPars
                    {
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // Member prices for one branch, filtered by row_version in the same way as the other
            // price lists.
            return QueryData<BitItemSmprice>("pda_pr_get_item_smprice", pars);
        }

        /// <summary>
        /// 得到表bit_item_stock的信息
        /// </summary>
        /// <returns>List<BitItemStock></returns>
        public List<BitItemStock> GetBitItemStockList(BitItemStockRequest req)
        {
            // Only the branch is sent, so this stock query has no row_version filter, unlike most
            // download lists here. Its single parameter also has no type or size.
            DbPars[] pars = 
                {
                    new DbPars
                    {
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // The procedure name pda_pr_get_offLine_stock is used exactly as written, including
            // its mixed case.
            return QueryData<BitItemStock>("pda_pr_get_offLine_stock", pars);
        }

        /// <summary>
        /// 得到表bit_item_sup的信息
        /// </summary>
        /// <returns>List<BitItemSup></returns>
        public List<BitItemSup> GetBitItemSupList(BitItemSupRequest req)
        {
            // Supplier items are filtered by both row_version and branch_no, with the same "-1"
            // and "" defaults as the item price list.
            DbPars[] pars = 
                {
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }  ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // This is the PDA supplier-item procedure. The paged app counterpart is
            // GetAllItemSupList.
            return QueryData<BitItemSup>("pda_pr_get_item_sup", pars);
        }

        /// <summary>
        /// 得到表bit_item_unit的信息
        /// </summary>
        /// <returns>List<BitItemUnit></returns>
        public List<BitItemUnit> GetBitItemUnitList(BitItemUnitRequest req)
        {
            // The parameter setup is the same as GetBitItemInfoList.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // The same product-series switch as the item info list, with no "22" special case.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                return QueryData<BitItemUnit>("cyravan_pr_get_item_unit", pars);
            else
                return QueryData<BitItemUnit>("pda_pr_get_item_unit", pars);
        }

        /// <summary>
        /// 得到表bit_payment_info的信息
        /// </summary>
        /// <returns>List<BitPaymentInfo></returns>
        public List<BitPaymentInfo> GetBitPaymentInfoList(BitPaymentInfoRequest req)
        {
            // No parameters are built, so QueryData gets a null array, and nothing from req is
            // passed to the procedure.
            DbPars[] pars = null;

            // The payment info procedure is called with a null parameter array, as set just above.
            return QueryData<BitPaymentInfo>("pda_pr_get_payment_info", pars);
        }

        /// <summary>
        /// 得到表bit_region的信息
        /// </summary>
        /// <returns>List<BitRegionInfo></returns>
        public List<BitRegionInfo> GetBitRegionInfoList(BitRegionInfoRequest req)
        {
            // This list is also fetched with a null parameter array. The request object's fields
            // are not used.
            DbPars[] pars = null;

            // Regions are returned in whatever form pda_pr_get_region produces, with no filtering
            // done in this method.
            return QueryData<BitRegionInfo>("pda_pr_get_region", pars);
        }

        /// <summary>
        /// 得到表bit_supcust_info的信息
        /// </summary>
        /// <returns>List<BitSupcustInfo></returns>
        public List<BitSupcustInfo> GetBitSupcustInfoList(BitSupcustInfoRequest req)
        {
            // Supplier and customer info is filtered only by row_version, with "-1" when blank.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@row_version",
                        Value = string.IsNullOrWhiteSpace(req.row_version)? "-1": req.row_version
                    }
                };

            // There is a single procedure and no productCode branch.
            return QueryData<BitSupcustInfo>("pda_pr_get_supcust_info", pars);
        }

        /// <summary>
        /// 得到表cot_purchase_order的信息  
        /// </summary>
        /// <returns>List<CotPurchaseOrderDetail></returns>
        public List<CotPurchaseOrderDetail> GetCotPurchaseOrderDetailList(CotPurchaseOrderDetailRequest req)
        {
            // For the order lists, @branch_no comes before @approve_date in the array. Both fall
            // back to "" when blank, so an empty request sends two empty strings.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    } ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date,
                    }
                };

            // The detail rows come from their own procedure. They are fetched separately from the
            // master list in GetCotPurchaseOrderMasterList, using the same two inputs.
            return QueryData<CotPurchaseOrderDetail>("pda_pr_get_purchase_order_detail", pars);
        }

        /// <summary>
        /// 得到表cot_purchase_order的信息 已审
        /// </summary>
        /// <returns>List<CotPurchaseOrderMaster></returns>
        public List<CotPurchaseOrderMaster> GetCotPurchaseOrderMasterList(CotPurchaseOrderMasterRequest req)
        {
            // This matches the parameters of GetCotPurchaseOrderDetailList, so a caller can
            // request master and detail rows with the same branch and date.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date,
                    }
                };

            // The master rows for purchase orders come back as CotPurchaseOrderMaster.
            return QueryData<CotPurchaseOrderMaster>("pda_pr_get_purchase_order_master", pars);
        }

        /// <summary>
        /// 得到表cot_sales_order_ori的信息
        /// </summary>
        /// <returns>List<CotSalesOrderOriDetail></returns>
        public List<CotSalesOrderOriDetail> GetCotSalesOrderOriDetailList(CotSalesOrderOriDetailRequest req)
        {
            // This has the same branch and approve_date parameters as the purchase order lists, in
            // the same order.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                    ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date,
                    }
                };

            // Sales order detail rows, fetched separately from their master rows below.
            return QueryData<CotSalesOrderOriDetail>("pda_pr_get_sales_order_detail", pars);
        }

        /// <summary>
        /// 得到表cot_sales_order_ori的信息 已审
        /// </summary>
        /// <returns>List<CotSalesOrderOriMaster></returns>
        public List<CotSalesOrderOriMaster> GetCotSalesOrderOriMasterList(CotSalesOrderOriMasterRequest req)
        {
            // This matches GetCotSalesOrderOriDetailList, so master and detail can be pulled with
            // the same filter values.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                    ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date,
                    }
                };

            // The master rows for sales orders come back as CotSalesOrderOriMaster.
            return QueryData<CotSalesOrderOriMaster>("pda_pr_get_sales_order_master", pars);
        }

        /// <summary>
        /// 得到表ict_check_init的信息
        /// </summary>
        /// <returns>List<IctCheckInit></returns>
        public List<IctCheckInit> GetIctCheckInitList(IctCheckInitRequest req)
        {
            // The stock-check setup list takes only the branch, sent as "" when blank.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // This uses the base two-argument QueryData, like the other download lists.
            return QueryData<IctCheckInit>("pda_pr_get_check_init", pars);
        }

        /// <summary>
        /// 得到表ict_delivery的信息
        /// </summary>
        /// <returns>List<IctDeliveryMaster></returns>
        public List<IctDeliveryMaster> GetIctDeliveryMasterList(IctDeliveryMasterRequest req)
        {
            // In the delivery and transfer lists, @approve_date comes before @branch_no in the
            // array, the reverse of the order lists above. The defaults are the same "" for each.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date
                    },
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // Delivery master rows are fetched from their own procedure, apart from the details.
            return QueryData<IctDeliveryMaster>("pda_pr_get_delivery_master", pars);
        }

        /// <summary>
        /// 得到表ict_delivery 的信息
        /// </summary>
        /// <returns>List<IctDeliveryDetail></returns>
        public List<IctDeliveryDetail> GetIctDeliveryDetailList(IctDeliveryDetailRequest req)
        {
            // This is the same approve_date and branch_no pair as GetIctDeliveryMasterList, in the
            // same order.
            DbPars[] pars = 
                { 
                   new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date
                    }   ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // Delivery detail rows come back as IctDeliveryDetail.
            return QueryData<IctDeliveryDetail>("pda_pr_get_delivery_detail", pars);
        }

        /// <summary>
        /// 得到表ict_transfer_out_ori的信息
        /// </summary>
        /// <returns>List<IctTransferOutOriDetail></returns>
        public List<IctTransferOutOriDetail> GetIctTransferOutOriDetailList(IctTransferOutOriDetailRequest req)
        {
            // The transfer-out detail uses the same date-then-branch parameter order as the
            // delivery lists.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date
                    }  ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // Transfer-out detail rows come from pda_pr_get_transfer_out_detail.
            return QueryData<IctTransferOutOriDetail>("pda_pr_get_transfer_out_detail", pars);
        }

        /// <summary>
        /// 得到表ict_transfer_out_ori的信息  已审
        /// </summary>
        /// <returns>List<IctTransferOutOriMaster></returns>
        public List<IctTransferOutOriMaster> GetIctTransferOutOriMasterList(IctTransferOutOriMasterRequest req)
        {
            // This matches GetIctTransferOutOriDetailList, so master and detail share the same
            // filter values.
            DbPars[] pars = 
                { 
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@approve_date",
                        Value = string.IsNullOrWhiteSpace(req.approve_date)? "": req.approve_date
                    }  ,
                    new DbPars
                    {
                        SqlDbType = SqlDbType.VarChar,
                        Size = 50,
                        ParameterName = "@branch_no",
                        Value = string.IsNullOrWhiteSpace(req.branch_no)? "": req.branch_no
                    }
                };

            // Transfer-out master rows come back as IctTransferOutOriMaster through the base
            // QueryData.
            return QueryData<IctTransferOutOriMaster>("pda_pr_get_transfer_out_master", pars);

        }
    }
}
