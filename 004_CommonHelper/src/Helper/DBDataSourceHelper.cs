/*
 * Wraps the MsSqlDBDataSource obtained at construction behind one helper per log channel. Most
 * query, scalar, non-query and bulk calls are first written to the channel's log by RecoredSqlLog
 * and then handed to the data source unchanged. Transactions come in three forms.
 * ExecuteTranscationTask begins, commits or rolls back, and closes a transaction itself.
 * BeginTransaction hands a raw transaction to the caller. ExecuteTransactionScopeTask relies on an
 * ambient TransactionScope. The paging and count helpers only build SQL text, turning sort
 * settings into an ORDER BY fragment that is passed to the data source's GetPageSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Selrolio.Lib.Imps;
using Selrolio.Lib.Imps.DBDataSource;
using Selrolio.Model.Sys.DBHelp;

namespace Selrolio.Lib.Helper
{
    public class DBDataSourceHelper
    {
        #region 成员变量
        /// <summary>
        /// Every data call is delegated here; the instance comes from ObjectFactoryHelper for the
        /// channel passed to the constructor.
        /// </summary>
        private readonly IDBDataSource s_dbDataSource;

        /// <summary>
        /// Channel that receives all SQL log entries and error logs written by this helper.
        /// </summary>
        private readonly SysLogChannel _sysLogChannel;
        #endregion

        public DBDataSourceHelper(SysLogChannel sysLogChannel)
        {
            s_dbDataSource = ObjectFactoryHelper<MsSqlDBDataSource>.GetInstrance(sysLogChannel);
            this._sysLogChannel = sysLogChannel;
        }

        /// <summary>
        /// Obtains the helper through ObjectFactoryHelper rather than the constructor, passing the
        /// channel along.
        /// </summary>
        public static DBDataSourceHelper GetInstrance(SysLogChannel sysLogChannel)
        {
            return ObjectFactoryHelper<DBDataSourceHelper>.GetInstrance(sysLogChannel);
        }

        public bool TestConnection(string connStr)
        {
            return s_dbDataSource.TestConnection(connStr);
        }

        /// <summary>
        /// 执行事物
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="connStr"></param>
        /// <param name="funcTask"></param>
        /// <returns></returns>
        public TResult ExecuteTranscationTask<TResult>(string connStr, Func<IDbTransaction, TResult> funcTask)
        {
            // Runs funcTask inside one RepeatableRead transaction: it commits if funcTask returns,
            // and rolls back, logs and rethrows if anything throws. The connection is closed in
            // every case. funcTask should leave commit and rollback to this method, because Commit
            // is called after it returns.
            TResult result = default(TResult);
            IDbTransaction dbTransaction = null;
            IDbConnection dbConnection = null;
            try
            {
                dbTransaction = s_dbDataSource.BeginTransaction(connStr, IsolationLevel.RepeatableRead);
                // The connection is captured now because the finally block must close it after
                // Commit or Rollback, when the transaction may no longer expose it.
                dbConnection = dbTransaction.Connection;

                result = funcTask(dbTransaction);
                dbTransaction.Commit();
            }
            catch (Exception ex)
            {
                // If BeginTransaction itself failed, both locals are still null, so neither
                // rollback nor close happens.
                if (null != dbTransaction)
                    dbTransaction.Rollback();
                SysLogHelper.Error(_sysLogChannel, ex);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }
            finally
            {
                if (null != dbConnection)
                    dbConnection.Close();
            }

            // This is reached only after a successful commit, so the initial default is returned
            // only if funcTask itself returned it.
            return result;
        }

        public IDbTransaction BeginTransaction(string connStr)
        {
            // Unlike ExecuteTranscationTask, the caller owns the returned transaction and its
            // connection, and must commit or roll back and then close them.
            return s_dbDataSource.BeginTransaction(connStr, IsolationLevel.RepeatableRead);
        }

        public TResult ExecuteTransactionScopeTask<TResult>(Func<TResult> funcTask)
        {
            TResult result = default(TResult);

            try
            {
                // Connections opened inside funcTask enlist in this ambient transaction;
                // TransactionScope defaults to Serializable isolation, not the RepeatableRead used
                // above.
                using (var tsCope = new System.Transactions.TransactionScope())
                {
                    result = funcTask();
                    // Complete is reached only if funcTask returns; disposing the scope without it
                    // rolls the enlisted work back.
                    tsCope.Complete();
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(this._sysLogChannel, ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// 将查询SQL转换为COUNT查询
        /// </summary>
        /// <param name="strSql">查询SQL</param>
        /// <returns></returns>
        public string GetCountSql(string strSql)
        {
            var strSqlCount = new StringBuilder();
            // Wraps the query as a derived table, e.g. "select * from t" becomes "select count(1)
            // from (select * from t) as tempData". SQL Server rejects a plain ORDER BY inside a
            // derived table without TOP, so the input should not carry one.
            strSqlCount.Append("select count(1) from (");
            strSqlCount.Append(strSql);
            strSqlCount.Append(") as tempData");

            return strSqlCount.ToString();
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="cmdText">命令文本</param>
        /// <param name="cmdParameters">参数</param>
        /// <param name="cmdType">命令类型</param>
        /// <returns>
        ///   <see cref="DataSet"/>
        /// </returns>
        public DataSet QueryData(string connStr, string cmdText, DbPars[] cmdParameters = null,
            CommandType cmdType = CommandType.Text, bool isLogSql = true, bool excuteLongTime = false)
        {
            // Logging comes before execution, so a failing statement is still in the log; passing
            // isLogSql as false skips it.
            if (isLogSql)
                this.RecoredSqlLog("QueryData", cmdText, cmdType, cmdParameters);
            return this.s_dbDataSource.QueryData(connStr, cmdText, cmdParameters, cmdType, excuteLongTime);
        }

        public List<T> QueryData<T>(string connStr, string cmdText, DbPars[] cmdParameters = null,
            CommandType cmdType = CommandType.Text, bool isLogSql = true, bool excuteLongTime = false,bool isPda=false) where T : class
        {
          if (isLogSql)
                this.RecoredSqlLog("QueryData", cmdText, cmdType, cmdParameters);
            // isPda is handed to the data source unchanged; this helper does no mapping of its
            // own.
            return s_dbDataSource.QueryData<T>(connStr, cmdText, cmdParameters, cmdType, excuteLongTime,isPda);
        }

        /// <summary>
        /// 根据SQL语句查询数据到LIST中
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="cmdText">命令文本/存储过程名</param>
        /// <param name="outPutValue">输出参数</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="isPda">是否是返回PDA类型,如果是则回替换相关属性值</param>
        /// <returns></returns>
        public List<T> QueryData<T>(string connStr, string cmdText, out object[] outPutValue, DbPars[] commandParameters = null, CommandType cmdType = CommandType.Text,bool isPda=false) where T : class
        {
            // This overload logs every time and always runs with excuteLongTime set to false.
            this.RecoredSqlLog("QueryData", cmdText, cmdType, commandParameters);
            return this.s_dbDataSource.QueryData<T>(connStr, cmdText, out outPutValue, commandParameters, cmdType, false, isPda);
        }

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="connStr">连接字符串</param>
		/// <param name="cmdText">命令文本</param>
		/// <param name="outPutValue">输出参数</param>
		/// <param name="commandParameters">参数</param>
		/// <param name="cmdType">命令类型</param>
		/// <returns>
		///   <see cref="DataSet" />
		/// </returns>
        public DataSet QueryData(string connStr, string cmdText, out object[] outPutValue, DbPars[] commandParameters = null,
            CommandType cmdType = CommandType.Text, bool isLogSql = true, bool excuteLongTime = false)
        {
            if (isLogSql)
                this.RecoredSqlLog("QueryData", cmdText, cmdType, commandParameters);
            return this.s_dbDataSource.QueryData(connStr, cmdText, out outPutValue, commandParameters, cmdType, excuteLongTime);
        }

        /// <summary>
        /// 获取分页语句
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="intPageNo">页数</param>
        /// <param name="intPageSize">每页显示数</param>
        /// <param name="sortField">排序字段</param>
        /// <param name="isAscending">是否升序 true：升序 false：降序</param>
        /// <returns></returns>
        public string GetPageSql(string strSql, int intPageNo, int intPageSize,
            string sortField, bool isAscending)
        {
            // Builds the ORDER BY fragment, e.g. sortField "Id" with isAscending false gives "Id
            // desc ".
            string strTemp = sortField + " " + (isAscending ? "asc " : "desc ");
            return this.s_dbDataSource.GetPageSql(strSql, intPageNo, intPageSize, strTemp);
        }

        /// <summary>
        /// 获取分页语句
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="intPageNo">页数</param>
        /// <param name="intPageSize">每页显示数</param>
        /// <param name="sortField">排序字段</param>
        /// <returns></returns>
        public string GetPageSql(string strSql, int intPageNo, int intPageSize,
            string sortField)
        {
            // sortField fills the same position as the fragment built above, so it may carry its
            // own direction, such as "Id desc".
            return this.s_dbDataSource.GetPageSql(strSql, intPageNo, intPageSize, sortField);
        }

        public string GetPageSql(string strSql, PageInfoParam pageInfoParam)
        {
            string strOrderBy = "";
            // A non-empty SortInfo takes precedence; only when it is null or empty are SortField
            // and SortDirection used.
            if (pageInfoParam.SortInfo == null || pageInfoParam.SortInfo.Count == 0)
            {
                strOrderBy = pageInfoParam.SortField + " " + (pageInfoParam.SortDirection ? "asc " : "desc ");
            }
            else
            {
                int intCount = 0;
                StringBuilder sbTemp = new StringBuilder();
                // Any with a predicate that always returns false visits every entry, so it works
                // as a foreach. E.g. entries Name=true then Id=false give "Name asc ,Id desc ", in
                // enumeration order.
                pageInfoParam.SortInfo.Any(si =>
                {
                    // The comma goes before each entry after the first, so there is no trailing
                    // separator to trim.
                    if (intCount > 0)
                    {
                        sbTemp.Append(",");
                    }
                    sbTemp.Append(si.Key);
                    sbTemp.Append(" ");
                    sbTemp.Append(si.Value ? "asc " : "desc ");
                    intCount++;
                    return false;
                });
                strOrderBy = sbTemp.ToString();
            }
            // PageIndex and PageSize pass straight through; the data source decides how they map
            // to rows.
            return this.s_dbDataSource.GetPageSql(strSql, pageInfoParam.PageIndex,
                pageInfoParam.PageSize, strOrderBy);
        }

        /// <summary>
        /// 获取分页语句
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="pageInfoParam">分页参数</param>
        /// <returns></returns>
        public string GetPageSql<T>(string strSql, PageInfoParam<T> pageInfoParam)
        {
            // This overload ignores SortInfo and uses only SortField, producing "Field asc " or
            // "Field desc".
            string strOrderBy = pageInfoParam.SortField + " " + (pageInfoParam.SortDirection ? "asc " : "desc");
            return this.s_dbDataSource.GetPageSql(strSql, pageInfoParam.PageIndex,
                pageInfoParam.PageSize, strOrderBy);
        }

        /// <summary>
        /// 获取第一行第一列的值
        /// </summary>
        /// <typeparam name="T">输出值类型</typeparam>
        /// <param name="connStr">连接字符串</param>
        /// <param name="cmdText">命令文本/存储过程名</param>
        /// <param name="cmdParameters">参数</param>
        /// <param name="cmdType">命令类型</param>
        public T ExecuteScalar<T>(string connStr, string cmdText, DbPars[] cmdParameters = null,
            CommandType cmdType = CommandType.Text, bool isLogSql = true, bool excuteLongTime = false)
        {
            if (isLogSql)
                this.RecoredSqlLog("ExecuteScalar", cmdText, cmdType, cmdParameters);
            // The raw scalar goes through ConvertHelper.To, with default(T) supplied as the
            // fallback value.
            return ConvertHelper.To<T>(this.s_dbDataSource.ExecuteScalar(connStr, cmdText, cmdParameters, cmdType, false), default(T));
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="cmdText">命令文本/存储过程名</param>
        /// <param name="cmdParameters">参数</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="useTran">是否使用事物</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string connStr, string cmdText, DbPars[] cmdParameters = null,
            CommandType cmdType = CommandType.Text, bool useTran = false, bool isLogSql = true, bool excuteLongTime = false)
        {
            if (isLogSql)
                this.RecoredSqlLog("ExecuteNonQuery", cmdText, cmdType, cmdParameters);
            // useTran and excuteLongTime pass through; any transaction is handled inside the data
            // source.
            return this.s_dbDataSource.ExecuteNonQuery(connStr, cmdText, cmdParameters, cmdType, useTran, excuteLongTime);
        }

		/// <summary>
		/// 指定执行过程的时间要求
		/// </summary>
		/// <param name="connStr">连接字符串</param>
		/// <param name="cmdText">命令文本</param>
		/// <param name="timeout">超时时间</param>
		/// <param name="cmdParameters">命令参数列表</param>
		/// <returns></returns>
		public int ExecuteNonQueryWithTimeout(string connStr, string cmdText, int timeout, DbPars[] cmdParameters = null)
        {
            // Logged as a stored procedure call under a start title, with an end entry written
            // after it returns; if execution throws, no end entry is written.
            this.RecoredSqlLog("汇总过程" + cmdText + "开始", cmdText, CommandType.StoredProcedure, cmdParameters);
            int i = this.s_dbDataSource.ExecuteNonQueryWithTimeout(connStr, cmdText, timeout, cmdParameters);
            SysLogHelper.Info(_sysLogChannel, "汇总过程" + cmdText + "结束", "");
            return i;
        }

		/// <summary>
		/// 执行命令
		/// </summary>
		/// <param name="connStr">连接字符串</param>
		/// <param name="commandText">命令文本</param>
		/// <param name="outPutValues">输出参数值</param>
		/// <param name="commandParameters">命令参数列表</param>
		/// <param name="commandType">命令类型数</param>
		/// <param name="dbTran">事物,为NULL时不使用事物</param>
		/// <returns></returns>
		public int ExecuteNonQuery(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, IDbTransaction dbTran = null)
        {
            // Always logs. A null dbTran runs the command without a transaction; otherwise the
            // command joins the caller's transaction.
            this.RecoredSqlLog("ExecuteNonQuery", commandText, commandType, commandParameters);
            return this.s_dbDataSource.ExecuteNonQuery(connStr, commandText, out outPutValues, commandParameters, commandType, dbTran);
        }

        /// <summary>
        /// 批量复制Orm数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="connStr"></param>
        /// <param name="objData"></param>
        /// <returns></returns>
        public bool BulkCopyOrmData<T>(string connStr, List<T> objData)
        {
            // No SQL log entry is written for ORM bulk copies, nor for BulkUpdate below.
            return this.s_dbDataSource.BulkCopyOrmData<T>(connStr, objData);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="selectCommand">查询命令</param>
        /// <param name="ds">需要更新的数据</param>
        public void BulkUpdate(string connStr, string selectCommand, DataSet ds)
        {
            this.s_dbDataSource.BulkUpdate(connStr, selectCommand, ds);
        }

        /// <summary>
        /// 批量复制
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="dt">需批量复制的数据表</param>
        /// <param name="tableName">目标表名</param>
        public void BulkCopy(string connStr, DataTable dt, string tableName)
        {
            // A bulk copy has no SQL text, so the target table name is logged in its place.
            RecoredSqlLog("BulkCopy", tableName, CommandType.Text, null);
            this.s_dbDataSource.BulkCopy(connStr, dt, tableName);
        }

        /// <summary> 
        /// 批量复制
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="dt">数据表</param>
        /// <param name="tableName">目标表名</param>
        /// <param name="execSqlBefore">批量导入前执行的SQL</param>
        /// <param name="execSqlAfter">批量导入后执行的SQL</param>
        public void BulkCopy(string connStr, DataTable dt, string tableName,
            string execSqlBefore, string execSqlAfter)
        {
            // The before and after statements are logged together with the table name, joined by
            // semicolons.
            this.RecoredSqlLog("BulkCopy", tableName + ";" + execSqlBefore + ";" + execSqlAfter, CommandType.Text, null);
            this.s_dbDataSource.BulkCopy(connStr, dt, tableName, execSqlBefore, execSqlAfter);
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="title"></param>
        /// <param name="sql"></param>
        /// <param name="cmdType"></param>
        /// <param name="dbPars"></param>
        public void RecoredSqlLog(string title, string sql, CommandType cmdType = CommandType.Text, DbPars[] dbPars = null)
        {
            // Builds a readable form of the command for the log only; nothing built here is
            // executed.
            if (dbPars != null)
            {
                if (cmdType == CommandType.StoredProcedure)
                {
                    var param = new StringBuilder();
                    foreach (DbPars par in dbPars)
                    {
                        // Every value is wrapped as N'...' whatever its type, and a null value
                        // formats as empty, giving N''. E.g. @Id=5 and @Name=Tom produce "exec
                        // proc @Id=N'5',@Name=N'Tom';".
                        param.Append(string.Format("{0}=N'{1}',", par.ParameterName, par.Value));
                    }
                    // TrimEnd drops the final comma; an empty array leaves "exec proc ;".
                    var cmd = "exec " + sql + " " + param.ToString().TrimEnd(',') + ";";
                    SysLogHelper.Info(_sysLogChannel, title, cmd);
                }
                else{
                    foreach (DbPars par in dbPars)
                    {
                        // Parameter names are replaced in array order by their values converted to
                        // string, without quotes; e.g. "where Id=@Id" with @Id=5 logs "where
                        // Id=5".
                        sql = sql.Replace(par.ParameterName, ConvertHelper.To<string>(par.Value));
                    }
                    SysLogHelper.Info(_sysLogChannel, title, sql);
                }
            }
            else
            {
                // Without parameters, a stored procedure is logged as "exec name;" and plain text
                // is logged as given.
                if (cmdType == CommandType.StoredProcedure)
                {
                    var cmd = "exec " + sql + ";";
                    SysLogHelper.Info(this._sysLogChannel, title, cmd);
                }
                else
                {
                    SysLogHelper.Info(this._sysLogChannel, title, sql);
                }
            }
        }
		/// <summary>
		/// 将数据读到CSV文件
		/// </summary>
		/// <param name="connStr">连接字符串</param>
		/// <param name="sqlCmd">SQL命令</param>
		/// <param name="commandType">命令类型</param>
		/// <param name="commandParameters">命令参数</param>
		/// <param name="FileName">文件名</param>
		/// <param name="maxRows">最大行数</param>
		/// <param name="lastRowData">最后一行数据</param>
		/// <returns></returns>
		public bool WriteCSVFlie(string connStr, string sqlCmd, CommandType commandType, DbPars[] commandParameters, string FileName,
          out int maxRows, out string lastRowData)
        {
            // maxRows and lastRowData are filled by the data source's export; this helper adds no
            // logging here.
            return s_dbDataSource.WriteCSVFlie(connStr, sqlCmd, commandType, commandParameters, FileName, out maxRows, out lastRowData);
        }
    }
}
