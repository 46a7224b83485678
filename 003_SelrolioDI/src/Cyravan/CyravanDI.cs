/*
 * Provides data access for device registration and sheet records against the current customer's
 * database, using the connection string and channel context from the base class. GetMachineCode
 * looks up or registers a device by IMEI and stamps it with the channel's customer, branch and
 * product. The delete, existence and upflag queries splice caller-supplied table and column names
 * into SQL only after SafeSqlName checks them, while values travel as parameters. Stored-procedure
 * helpers read parameter names from syscolumns and run procedures. BeginTransactionAction lets
 * callers, such as the transaction-taking DeleteRowByColumn overload, share one transaction.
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
using System.Text.RegularExpressions;

namespace Selrolio.DI.Cyravan
{
    /// <summary>
    /// 设备与单据数据访问
    /// </summary>
    public class CyravanDI : BaseDI
    {
        public CyravanDI(SysLogChannel sysLogChannel) : base(sysLogChannel) { }

        /// <summary>
        /// Allows only word characters, dots and square brackets, so a name like dbo.[t_order]
        /// passes, but spaces, quotes, semicolons, dashes or null throw ArgumentException. The name
        /// is returned unchanged and is then spliced directly into SQL text.
        /// </summary>
        private static string SafeSqlName(string name)
        {
            if (name == null || !Regex.IsMatch(name, @"^[\w\.\[\]]+$"))
            {
                throw new ArgumentException("Invalid table or column name.");
            }
            return name;
        }

        /// <summary>
        /// Reads the device row by trimmed IMEI and reuses it only when exactly one row matches;
        /// zero or several matches build a new response and insert a row. In both cases the
        /// customer, branch and product fields are then overwritten from the channel, and for an
        /// existing row these new values are not written back. A null Imei fails at Trim and is
        /// logged and rethrown by the catch.
        /// </summary>
        public ReturnModel<MaDeviceImeiResp> GetMachineCode(GetMachineCodeReq reqObj)
        {
            ReturnModel<MaDeviceImeiResp> retObj = new ReturnModel<MaDeviceImeiResp> { Data = new MaDeviceImeiResp() };
            try
            {
                bool isNotExists = false;
                //先取总部码
                MaDeviceImeiResp maDeviceImeiResp = null;
                string sqlstr = @"select * from ma_deviceinfo where IMEI=@IMEI";
                var mariList = QueryData<MaDeviceImeiResp>(sqlstr, new DbPars[] { new DbPars { ParameterName = "@IMEI", Value = reqObj.Imei.Trim() } }, isSqlText: true);
                //先查询设备机器是否存在，如果不存在，则生成对应的总部信息和机构信息
                if (mariList != null && mariList.Count() == 1)
                {
                    maDeviceImeiResp = mariList.FirstOrDefault();
                }
                else
                {
                    isNotExists = true;
                    maDeviceImeiResp = new MaDeviceImeiResp { IMEI = reqObj.Imei.Trim() };
                }
                maDeviceImeiResp.CustId = _sysLogChannel.custId.ToString();
                maDeviceImeiResp.BranchNo = _sysLogChannel.branchNo;
                maDeviceImeiResp.ProductCode = _sysLogChannel.productCode;
                // The product code is mapped through the ERP item settings. When no setting
                // exists, the null-conditional leaves this value null, and the insert below stores
                // an empty string instead.
                maDeviceImeiResp.ProductCodeForMerchantAssistant = AppConfigHelper.GetErpItemSet(maDeviceImeiResp.ProductCode)?.ProductCodeForPDA;
                //imei不存在时新增
                if (isNotExists)
                {
                    sqlstr = @"insert into ma_deviceinfo(imei,BranchNo,CustId,ProductCode,ProductCodeForMerchantAssistant) values(@IMEI,@BranchNo,@CustId,@ProductCode,@ProductCodeForMerchantAssistant)";
                    var mrPars = new DbPars[]
                        {
                            new DbPars { ParameterName = "@IMEI", Value =maDeviceImeiResp.IMEI??"" },
                            new DbPars { ParameterName = "@BranchNo", Value = maDeviceImeiResp.BranchNo??"" },
                            new DbPars { ParameterName = "@CustId", Value = maDeviceImeiResp.CustId??"" },
                            new DbPars { ParameterName = "@ProductCode", Value = maDeviceImeiResp.ProductCode??"" },
                            new DbPars { ParameterName = "@ProductCodeForMerchantAssistant", Value = maDeviceImeiResp.ProductCodeForMerchantAssistant??"" },
                        };
                    base.ExecuteNonQuery(sqlstr, mrPars, true, false, true, false);
                }
                return CommonDealReturnModel.Success<MaDeviceImeiResp>(retObj, maDeviceImeiResp);
            }
            catch (Exception ex) { SysLogHelper.Error(_sysLogChannel, ex); throw ex; }
        }

        /// <summary>
        /// Deletes every row whose column equals sheetNo and returns the affected count. A null or
        /// blank sheetNo returns 0 without touching the database.
        /// </summary>
        public int DeleteRowByColumn(string tableName, string columnName, string sheetNo)
        {
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                return 0;
            }
            var cmdstr = string.Format("delete from {0} where {1}=@sheetNo", SafeSqlName(tableName), SafeSqlName(columnName));
            var pars = new DbPars[] { new DbPars { Size = 500, ParameterName = "@sheetNo", Value = sheetNo } };
            return base.ExecuteNonQuery(cmdstr, pars, true, false, true, false);
        }

        /// <summary>
        /// Works like the overload above but runs on the caller's transaction, so the delete
        /// commits or rolls back with the rest of that work, for example inside
        /// BeginTransactionAction. The ret output values are discarded.
        /// </summary>
        public int DeleteRowByColumn(string tableName, string columnName, string sheetNo, IDbTransaction tran)
        {
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                return 0;
            }
            var cmdstr = string.Format("delete from {0} where {1}=@sheetNo", SafeSqlName(tableName), SafeSqlName(columnName));
            var pars = new DbPars[] { new DbPars { Size = 500, ParameterName = "@sheetNo", Value = sheetNo } };
            object[] ret = null;
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, cmdstr, out ret, pars, CommandType.Text, tran);
        }

        /// <summary>
        /// Counts matching rows and returns true when the count is above zero. A blank sheetNo
        /// returns false without running a query.
        /// </summary>
        public bool IsExistData(string tableName, string columnName, string sheetNo)
        {
            if (string.IsNullOrWhiteSpace(sheetNo))
            {
                return false;
            }
            var cmdstr = string.Format("select count(1)qty from {0} where {1}=@sheetNo", SafeSqlName(tableName), SafeSqlName(columnName));
            var pars = new DbPars[] { new DbPars { Size = 500, ParameterName = "@sheetNo", Value = sheetNo } };
            return _dbDataSourceHelper.ExecuteScalar<int>(_currCustConStr.Value, cmdstr, pars, CommandType.Text, true, false) > 0;
        }

        /// <summary>
        /// Returns the row only when its trimmed UpFlag is "1", and returns null otherwise. Two
        /// cases skip the lookup and return null: product codes 10, 5 or 24 with a 14-character
        /// sheet number, and any sheet number of 16 characters or more. A null sheetNo fails both
        /// length comparisons, so it is still queried.
        /// </summary>
        public UpFlagStatusResp CheckReCall(string sheetNo, string tableName)
        {
            //jxc E8本身,kc 10,5,24有自己del判断的
            if (",10,5,24,".Contains("," + _sysLogChannel.productCode + ",") && sheetNo?.Length == 14)
            {
                return null;
            }
            //移动端的提交时间戳bj0001+20190711172号年月日时分秒共15位,
            if (sheetNo?.Length >= 16)
            {
                return null;
            }
            string sqlstr = string.Format("select UpFlag,Memo from {0} where Sheetno=@sheetNo", SafeSqlName(tableName));
            var opars = new DbPars[]
            {
                new DbPars { ParameterName = "@sheetNo", Value = sheetNo },
            };
            // Only the first returned row is examined. A null result or no rows leaves args null,
            // and the method returns null.
            var args = QueryData<UpFlagStatusResp>(sqlstr, opars, true, true, false, false)?.FirstOrDefault();
            if (args?.UpFlag?.Trim() == "1")
            {
                return args;
            }
            return null;
        }

        /// <summary>
        /// Applies the same UpFlag test as CheckReCall but without the product and length
        /// shortcuts. Null means the row is missing or its flag is not "1".
        /// </summary>
        public UpFlagStatusResp CheckExist(string sheetNo, string tableName)
        {
            string sqlstr = string.Format("select UpFlag,Memo from {0} where Sheetno=@sheetNo", SafeSqlName(tableName));
            var opars = new DbPars[]
            {
                new DbPars { ParameterName = "@sheetNo", Value = sheetNo },
            };
            var args = QueryData<UpFlagStatusResp>(sqlstr, opars, true, true, false, false)?.FirstOrDefault();
            if (args?.UpFlag?.Trim() == "1")
            {
                return args;
            }
            return null;
        }

        /// <summary>
        /// Returns the Memo of a row already flagged upflag='1'. It returns null when no such row
        /// exists or when its Memo is blank or whitespace.
        /// </summary>
        public string GetOrderErpSheetNo(string sheetNo, string tableName)
        {
            var sqlstr = new StringBuilder();
            sqlstr.Append(@" select Memo from " + SafeSqlName(tableName) + " where Sheetno=@Sheetno and upflag='1'");
            var opars = new DbPars[]
            {
                new DbPars { SqlDbType= SqlDbType.VarChar, Size=500, ParameterName = "@SheetNo", Value = sheetNo},
            };
            var o = QueryData<UpFlagStatusResp>(sqlstr.ToString(), opars, true, true, false, false)?.FirstOrDefault();
            if (o != null)
            {
                if (!string.IsNullOrWhiteSpace(o.Memo))
                {
                    return o.Memo;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the column names that syscolumns lists for the named object, checking the cache
        /// first. Results are cached for two hours only when test debug mode is on; otherwise every
        /// call queries the database. If the DataSet or its Tables is null, the null cache value is
        /// returned.
        /// </summary>
        public List<string> GetErpProcedureParamsBySysColumns(string proName)
        {
            var colArr = CacheHelper.Get<List<string>>(_sysLogChannel, proName);
            if (colArr == null)
            {
                var dt = base.QueryData("select name from syscolumns where id = object_id(@proName)", new DbPars[] { new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@proName", Value = proName } }, true, true, false);
                if (dt != null && dt.Tables != null)
                {
                    // Reads only the first table. An object with no columns yields an empty list,
                    // which is returned instead of null.
                    var colList = dt.Tables[0].AsEnumerable().Select(t => t.Field<string>("name")).ToList();
                    if (AppConfigHelper._isTestDebugMode)
                    {
                        CacheHelper.Add(_sysLogChannel, proName, colList, DateTime.Now.AddHours(2));
                    }
                    return colList;
                }
                return colArr;
            }
            return colArr;
        }
        /// <summary>
        /// An isExecLongTime of exactly "1" turns on the base method's long-running option. Any
        /// other string, including null, leaves it off.
        /// </summary>
        public DataSet RunErpProcedureCommonFunc(string proName, DbPars[] dbPars, string isExecLongTime = "0")
        {
            return base.QueryData(proName, dbPars, false, true, isExecLongTime == "1");
        }

        /// <summary>
        /// Executes the procedure without a transaction and returns the helper's int result.
        /// Because ret is passed as out, anything the caller put in it is replaced.
        /// </summary>
        public int RunErpProcedureCommonFuncWithMsg(string proName, DbPars[] dbPars,ref object[] ret)
        {
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, proName, out ret,dbPars, CommandType.StoredProcedure, null);
        }

        /// <summary>
        /// Opens a transaction on the current customer's connection, passes it to action, and
        /// commits if action returns normally. An exception from action or Commit triggers Rollback
        /// and is rethrown. Once obtained, the connection is closed in every case. Work inside
        /// action must use the given transaction, as the DeleteRowByColumn overload does, or it
        /// runs outside it.
        /// </summary>
        public void BeginTransactionAction(Action<IDbTransaction> action)
        {
            IDbTransaction trans = null;
            IDbConnection conn = null;
            try
            {
                trans = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);
                conn = trans.Connection;
                action.Invoke(trans);
                trans.Commit();
            }
            catch (Exception ex)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                throw ex;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
    }
}
