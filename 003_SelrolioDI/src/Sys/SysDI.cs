/*
 * Wraps DBDataSourceHelper in static methods that take an explicit connection string on every
 * call, instead of reading one held by an object. Each method fetches the helper through
 * GetInstrance(null), passing no log channel, and forwards its arguments. Unlike BaseDI, the
 * command type defaults to CommandType.Text. The last group runs fixed SQL Server text batches
 * that guard their select with a sysobjects existence check, so they can be pointed at databases
 * that may lack the table. These batches map the rows onto SelectOrganNoTempModelByWx.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using System.Data;
using System.Collections.Generic;
using Selrolio.Model.Erp;


namespace Selrolio.DI.Sys
{
    public class SysDI
    {
        public static bool TestConnection(string connStr)
        {
            // The result comes back from the helper unchanged, and the connection string is
            // supplied by the caller rather than taken from any stored value.
            var result= DBDataSourceHelper.GetInstrance(null).TestConnection(connStr);
            return result;
        }

        #region QueryData
        /// <summary>
        /// 获取数据库列表
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static DataSet GetDataBaseNameList(string connStr)
        {
            // Reads the Name column of the server's master catalog, which lists every database the
            // connection's server holds, sorted by name.
            var result = DBDataSourceHelper.GetInstrance(null).QueryData
                (connStr, "Select Name From Master..SysDatabases order By Name",null,CommandType.Text);
            return result;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        public static DataSet QueryData(string connStr,string cmdText, DbPars[] cmdParameters = null, CommandType cmdType = CommandType.Text)
        {
            // A call without cmdType runs cmdText as plain text. Logging and long-running options
            // are not passed, so the helper's own defaults apply to them.
            var result = DBDataSourceHelper.GetInstrance(null).QueryData(connStr,cmdText, cmdParameters, cmdType);
            return result;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public static T ExecuteScalar<T>(string connStr, string cmdText, DbPars[] cmdParameters = null, CommandType cmdType = CommandType.Text)
        {
            // Like the other static queries, this omits logging and long-running options.
            var result = DBDataSourceHelper.GetInstrance(null).ExecuteScalar<T>(connStr, cmdText, cmdParameters, cmdType);
            return result;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        public static List<T> QueryData<T>(string connStr, string cmdText, DbPars[] cmdParameters = null, CommandType cmdType = CommandType.Text) where T : class
        {
            var result = DBDataSourceHelper.GetInstrance(null).QueryData<T>(connStr, cmdText, cmdParameters, cmdType);
            return result;
        }

        #endregion

        #region ExecuteNonQuery

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string connStr,string cmdText, DbPars[] cmdParameters = null, CommandType cmdType = CommandType.Text, bool useTran = false, bool isLogSql = true, bool excuteLongTime = false)
        {
            // This is the only static wrapper that exposes useTran, isLogSql and excuteLongTime,
            // and it forwards them in the helper's parameter order.
            var result = DBDataSourceHelper.GetInstrance(null).ExecuteNonQuery(
               connStr, cmdText, cmdParameters, cmdType, useTran,  isLogSql, excuteLongTime);
            return result;
        }
        #endregion

        #region insert data save to data
        public static List<SelectOrganNoTempModelByWx> SelectBySysSoftWareAuth(string connStr, string name)
        {
            // The name filter is bound through the @Name VarChar parameter rather than spliced
            // into the text. string.Format with no arguments returns the text unchanged. If
            // SysSoftWareAuth does not exist, the batch runs no select at all.
            string cmdText = string.Format("if exists(select 1 from sysobjects where name = 'SysSoftWareAuth') begin select Value,EncryKey,EncryIndex from SysSoftWareAuth where Name=@Name end");
            var psList = new DbPars[]{
                new DbPars(){SqlDbType = SqlDbType.VarChar,ParameterName = "@Name",Value = name}
            };

            var result = DBDataSourceHelper.GetInstrance(null).QueryData<SelectOrganNoTempModelByWx>(connStr, cmdText, psList, CommandType.Text);
            return result;
        }

        public static void BulkInsertKeepNulls(string connStr, DataTable dt, string tableName, string execSqlBefore, string execSqlAfter)
        {

            // Only forwards; execSqlBefore and execSqlAfter reach BulkCopy unchanged, so their
            // handling is decided there.
            DBDataSourceHelper.GetInstrance(null).BulkCopy(connStr, dt, tableName, execSqlBefore, execSqlAfter);

        }
        public static List<SelectOrganNoTempModelByWx> SelectBySysSoftWareAuthYD(string connStr)
        {
            // fval is aliased to Value so this row has the same Value column as the other two
            // guarded queries and fills the same model type. No parameters are needed because the
            // key is fixed in the text.
            string cmdText = string.Format("if exists(select 1 from sysobjects where name = 't_sys_parm') begin select fval as Value from t_sys_parm where fno = 'rt.sys.init.code' end");
            var result = DBDataSourceHelper.GetInstrance(null).QueryData<SelectOrganNoTempModelByWx>(connStr, cmdText, null, CommandType.Text);
            return result;
        }
        public static List<SelectOrganNoTempModelByWx> SelectSystemVersion(string connStr) { 
            // Reads the System_Internal_Version row of SysSetting. As with the other guarded
            // batches, a database without that table gets no select run.
            string cmdText = string.Format("if exists(select 1 from sysobjects where name = 'SysSetting') begin select Value from SysSetting where Id = 'System_Internal_Version' end");
            var result = DBDataSourceHelper.GetInstrance(null).QueryData<SelectOrganNoTempModelByWx>(connStr, cmdText, null, CommandType.Text);
            return result;
        }
        #endregion
    }
}
