/*
 * Runs SQL Server data access over ADO.NET SqlClient. Each public method builds a SqlCommand and
 * copies DbPars or dictionary parameters onto it through the private SetCommandParameter
 * overloads. Most methods open their own connection from a connection string and close it before
 * returning; one ExecuteNonQuery overload can instead reuse the connection of a transaction the
 * caller passes in. Query methods either copy every result set into string-valued DataTables or
 * hand the open reader to ReflectionHelper for object mapping. Other members supply SQL Server
 * syntax pieces for building statements elsewhere, do bulk inserts and adapter updates, and export
 * a query to a tab-separated file.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Reflection;
using System.Linq;

using Selrolio.Model;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Lib.Helper;

namespace Selrolio.Lib.Imps.DBDataSource
{
    /// <summary>
    /// Apart from the log channel handed to the base class, this type keeps no fields of its own,
    /// so calls do not share any per-call state. Timeouts (ExcuteTimeout, ExcuteLongTimeout),
    /// UniformCommandText, CreateConnection and _sysLogChannel all come from IDBDataSource.
    /// </summary>
    public class MsSqlDBDataSource : IDBDataSource
    {
        /// <summary>
        /// The channel goes to the base constructor, and the catch blocks below pass _sysLogChannel
        /// to SysLogHelper.Error.
        /// </summary>
        public MsSqlDBDataSource(SysLogChannel sysLogChannel)
            : base(sysLogChannel)
        {

        }

        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <param name="conStr">连接字符串</param>
        /// <returns>true:连接成功 false:连接失败</returns>
        public override bool TestConnection(string conStr)
        {
            // Returns true only after Open succeeds. A failed open is rethrown, so a caller gets
            // an exception rather than false.
            bool flag = false;
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(conStr);
                conn.Open();
                flag = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both the success and the failure path, so the test connection is
                // released either way.
                if (conn != null)
                    conn.Close();
            }
            return flag;
        }

        /// <summary>
        /// 获取数据库服务器端当前时间
        /// </summary>
        public override string GetDBCurrentTime()
        {
            // Returns SQL text rather than a time value, so the server evaluates it when the
            // statement runs, for example "insert into t (c) values (getdate())".
            return "getdate()";
        }

        /// <summary>
        /// 通用的语句拼接时左边列符号 Oracle:{ MySql:`
        /// </summary>
        public override string GetLeftColumnSymbol()
        {
            // Paired with GetRightColumnSymbol to quote identifiers, so a column named order is
            // written as [order] and does not clash with the keyword.
            return "[";
        }

        /// <summary>
        /// 通用的语句拼接时左边右符号 Oracle:} MySql:`
        /// </summary>
        public override string GetRightColumnSymbol()
        {
            return "]";
        }

        /// <summary>
        /// 查询数据参数符号
        /// </summary>
        /// <returns>@</returns>
        public override string GetParameterSymbol()
        {
            // The prefix for parameter names inside SQL text. A parameter written as @id must
            // carry the ParameterName "@id" in DbPars so that the value binds to it.
            return "@";
        }

        /// <summary>
        /// 获取分页sql语句
        /// </summary>
        /// <param name="strSql">查询sql</param>
        /// <param name="intPageNo">当前页码</param>
        /// <param name="intPageSize">每页数据条数</param>
        /// <param name="strSortBy">排序字段 例子order by  排序字段</param>
        /// <returns>返回分页sql</returns>
        public override string GetPageSql(string strSql, int intPageNo, int intPageSize, string strSortBy)
        {
            // Builds a "top N where rn > offset" query. It needs an rn column, which comes from
            // the row_number wrapper when a sort is given. When strSortBy is blank, the caller's
            // query must already output rn, because the outer filter and order refer to it.
            StringBuilder sbResult = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(strSortBy))
                strSql = "select row_number() over (order by " + strSortBy + ") as rn,* from (" + strSql + ") t1";
            // Pages start at zero. With intPageSize 10 and intPageNo 2, intCount is 20 and the
            // result is rows with rn 21 to 30. Page 0 gives rn 1 to 10.
            int intCount = intPageSize * intPageNo;
            sbResult.Append(" select top ");
            sbResult.Append(intPageSize);
            sbResult.Append(" * from (");
            sbResult.Append(strSql);
            sbResult.Append(" ) t2 ");
            sbResult.Append(" where rn >");
            sbResult.Append(intCount);
            sbResult.Append(" order by rn");
            return sbResult.ToString();
        }


        /// <summary>
        /// 数据查询操作
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">查询语句或存储过程名称</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="commandType">命令类型</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        public override DataSet QueryData(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false)
        {
            // On a normal return ds is always set. Every failure path rethrows instead of
            // returning null.
            DataSet ds = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    conn.Open();
                    try
                    {
                        // Every command text goes through the base class's UniformCommandText
                        // before it is assigned.
                        commandText = UniformCommandText(commandText);
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = commandText;
                        // CommandTimeout is in seconds. Callers choose between the base's two
                        // limits through excuteLongTime.
                        cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                        cmd.CommandType = commandType;

                        // A null parameter array leaves the new command's collection empty.
                        SetCommandParameter(cmd, commandParameters);
                        int tableIndex = 1;
                        string propName = string.Empty;
                        List<string> lstProps = new List<string>();
                        // CloseConnection makes disposing the reader close the connection too. The
                        // later conn.Close then runs on a closed connection, which SqlConnection
                        // allows.
                        using (DbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                        {
                            ds = new DataSet();
                            // The do/while handles the first result set before asking NextResult.
                            // A statement that returns no rows at all still yields one table with
                            // no columns, because FieldCount is then 0 and Read returns false.
                            do
                            {
                                lstProps.Clear();
                                DataTable dtData = new DataTable();
                                // Tables are named in the order they arrive: DATA_1, DATA_2 and so
                                // on. Callers find them by these names or by index.
                                dtData.TableName = string.Format("DATA_{0}", (tableIndex++));
                                for (int i = 0; i < dr.FieldCount; i++)
                                {
                                    propName = dr.GetName(i);
                                    lstProps.Add(propName);
                                    // Columns.Add with only a name creates a string column, so
                                    // every value is stored as text. A result set with two columns
                                    // of the same name makes Add throw a DuplicateNameException.
                                    dtData.Columns.Add(propName);
                                }
                                while (dr.Read())
                                {
                                    DataRow drv = dtData.NewRow();
                                    for (int j = 0; j < lstProps.Count; j++)
                                    {
                                        // DateTime values are formatted explicitly, for example
                                        // 2020-03-05 14:07:09. Other values are converted by the
                                        // string column. Database NULL arrives as DBNull and stays
                                        // null in the row.
                                        if (dr[j] is DateTime)
                                        {
                                            drv[j] = ((DateTime)dr[j]).ToString("yyyy-MM-dd HH:mm:ss");
                                        }
                                        else
                                        {
                                            drv[j] = dr[j];
                                        }
                                    }
                                    dtData.Rows.Add(drv);
                                }
                                ds.Tables.Add(dtData);
                            }
                            while (dr.NextResult());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs failures that happen after Open. Such an error is rethrown and
                        // logged again by the outer catch, so it appears twice in the log.
                        SysLogHelper.Error(_sysLogChannel, ex);
                        throw ex;
                    }
                    finally
                    {
                        // The connection was opened and is closed within this using block, whether
                        // or not the reader already closed it.
                        if (conn != null)
                            conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches Open failures as well as errors rethrown from the inner block, logs them
                // and rethrows.
                SysLogHelper.Error(_sysLogChannel, ex);
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 数据查询操作
        /// </summary>
        /// <typeparam name="T">插入对象的类型名称</typeparam>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">查询语句或存储过程名称</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="commandType">命令类型</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        /// <param name="isPda">是请求Pda发来的请求</param>
        public override List<T> QueryData<T>(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false, bool isPda = false)
        {
            // Builds and runs the command the same way as the DataSet overload, but maps rows to T
            // instead of DataTables. The list stays null only when an exception is rethrown.
            List<T> lstResult = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    conn.Open();
                    try
                    {
                        commandText = UniformCommandText(commandText);
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = commandText;
                        cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                        cmd.CommandType = commandType;

                        SetCommandParameter(cmd, commandParameters);


                        using (DbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                        {
                            //表t_user_pwd PDA传递的byte[]字段数据类型不对，更改映射关系方式
                            if (isPda)
                            {
                                lstResult = ReflectionHelper.ConvertToModelByIndex<T>(dr);
                            }
                            else
                            {
                                lstResult = ReflectionHelper.ConvertToModel<T>(dr);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                        throw ex;
                    }
                    finally
                    {
                        if (conn != null)
                            conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                throw ex;
            }
            return lstResult;
        }

        /// <summary>
        /// 数据查询操作
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">查询语句或存储过程名称</param>
        /// <param name="outPutValues">输出参数列表</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="commandType">命令类型</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        public override DataSet QueryData(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false)
        {
            // Stays null when no parameter has Direction Output.
            outPutValues = null;
            DataSet ds = null;
            // Unlike the first overload, there is no outer catch here. An Open failure propagates
            // without being logged.
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                conn.Open();
                try
                {
                    commandText = UniformCommandText(commandText);
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = commandText;
                    cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                    cmd.CommandType = commandType;

                    SetCommandParameter(cmd, commandParameters);
                    int tableIndex = 1;
                    string propName = string.Empty;
                    List<string> lstProps = new List<string>();
                    // Builds the tables the same way as the first QueryData overload: string
                    // columns, DATA_n names, and DateTime values formatted as text.
                    using (DbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        ds = new DataSet();
                        do
                        {
                            lstProps.Clear();
                            DataTable dtData = new DataTable();
                            dtData.TableName = string.Format("DATA_{0}", (tableIndex++));
                            for (int i = 0; i < dr.FieldCount; i++)
                            {
                                propName = dr.GetName(i);
                                lstProps.Add(propName);
                                dtData.Columns.Add(propName);
                            }
                            while (dr.Read())
                            {
                                DataRow drv = dtData.NewRow();
                                for (int j = 0; j < lstProps.Count; j++)
                                {
                                    if (dr[j] is DateTime)
                                    {
                                        drv[j] = ((DateTime)dr[j]).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        drv[j] = dr[j];
                                    }
                                }
                                dtData.Rows.Add(drv);
                            }
                            ds.Tables.Add(dtData);
                        }
                        while (dr.NextResult());
                    }

                    // SqlClient fills output parameters only after the reader is closed. Reading
                    // them therefore has to come after the using block above.
                    int count = 0;
                    if (commandParameters != null)
                    {
                        // Only Direction Output is counted. InputOutput and ReturnValue parameters
                        // are not collected.
                        count = commandParameters.Count(x => x.Direction == ParameterDirection.Output);
                    }
                    if (count > 0)
                    {
                        int intLoop = 0;
                        outPutValues = new object[count];
                        // Values keep the order in which Output entries appear in
                        // commandParameters. For [@a input, @b output, @c output], index 0 holds
                        // @b and index 1 holds @c.
                        foreach (var parm in commandParameters.Where(x => x.Direction == ParameterDirection.Output).ToList())
                        {
                            // Looks up by name in cmd.Parameters. This works because
                            // SetCommandParameter copied each ParameterName unchanged.
                            outPutValues[intLoop++] = cmd.Parameters[parm.ParameterName].Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    throw ex;
                }
            }
            return ds;
        }

        /// <summary>
        /// 数据查询操作
        /// </summary>
        /// <typeparam name="T">插入对象的类型名称</typeparam>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">查询语句或存储过程名称</param>
        /// <param name="outPutValues">输出参数列表</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="commandType">命令类型</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        /// <param name="isPda">是请求Pda发来的请求</param>
        public override List<T> QueryData<T>(string connStr, string commandText, out object[] outPutValues
            , DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false, bool isPda = false)
        {
            // Combines mapping to T with output-parameter collection. Like the DataSet overload
            // with outputs, it has no outer catch around Open.
            outPutValues = null;
            List<T> lstResult = null;
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                conn.Open();
                try
                {
                    commandText = UniformCommandText(commandText);
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = commandText;
                    cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                    cmd.CommandType = commandType;

                    SetCommandParameter(cmd, commandParameters);

                    // Mapping happens while the reader is open. The output values below are read
                    // only after it is disposed, because that is when SqlClient fills them.
                    using (DbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        //表t_user_pwd PDA传递的byte[]字段数据类型不对，更改映射关系方式
                        if (isPda)
                        {
                            lstResult = ReflectionHelper.ConvertToModelByIndex<T>(dr);
                        }
                        else
                        {
                            lstResult = ReflectionHelper.ConvertToModel<T>(dr);
                        }

                    }
                    // Same collection rule as before: only Output-direction entries, in array
                    // order. outPutValues stays null if there are none.
                    int count = 0;
                    if (commandParameters != null)
                    {
                        count = commandParameters.Count(x => x.Direction == ParameterDirection.Output);
                    }
                    if (count > 0)
                    {
                        int intLoop = 0;
                        outPutValues = new object[count];
                        foreach (var parm in commandParameters.Where(x => x.Direction == ParameterDirection.Output).ToList())
                        {
                            outPutValues[intLoop++] = cmd.Parameters[parm.ParameterName].Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    throw ex;
                }
            }
            return lstResult;
        }

        /// <summary>
        /// 数据插入
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">插入语句</param>
        /// <param name="lstParameters">参数列表</param>
        /// <param name="useTran">是否启用事务</param>
        /// <returns>影响行数</returns>
        public override int SaveData(string connStr, string commandText, List<Dictionary<string, object>> lstParameters, CommandType commandType = CommandType.Text, bool useTran = false)
        {
            // Runs one command text once for each parameter dictionary and returns the sum of the
            // affected rows. For example, three dictionaries that each update one row return 3. An
            // empty list runs nothing and returns 0.
            int intAffectedRows = 0;
            int intSaveCount;
            SqlConnection conn = null;
            SqlCommand cmd;
            SqlTransaction tran = null;
            try
            {
                commandText = UniformCommandText(commandText);
                conn = new SqlConnection(connStr);
                conn.Open();
                // A single command object is reused for every dictionary. Only its parameters
                // change between executions.
                cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                // Always uses the normal ExcuteTimeout. This method has no long-running option.
                cmd.CommandTimeout = ExcuteTimeout;
                cmd.CommandType = commandType;
                // With useTran, one transaction covers every execution in the list, so either all
                // of them commit or all of them roll back.
                if (useTran)
                {
                    tran = conn.BeginTransaction();
                    cmd.Transaction = tran;
                }
                intSaveCount = 0;
                lstParameters.ForEach(parm =>
                {
                    // SetCommandParameter clears and refills the parameters for each dictionary. A
                    // null dictionary skips the clear, so the previous dictionary's values run
                    // again.
                    SetCommandParameter(cmd, parm);
                    // ExecuteNonQuery gives -1 when the server reports no row count, for example
                    // under SET NOCOUNT ON. Such values are added into the total as they come.
                    intSaveCount = cmd.ExecuteNonQuery();
                    intAffectedRows += intSaveCount;
                });
                // Commits only after the whole list has run. Without useTran, each execution is
                // committed on its own, so a failure part way through keeps the earlier rows.
                if (useTran)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                // Rolls back every execution done so far in this call before the exception is
                // rethrown.
                if (useTran)
                    tran.Rollback();
                intAffectedRows = 0;
                throw;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return intAffectedRows;
        }

        /// <summary>
        ///  执行操作获取某一列结果
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">执行语句</param>
        /// <param name="commandParameters">参数列表</param>
        /// <param name="commandType">执行语句类型</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        /// <returns>条数</returns>
        public override object ExecuteScalar(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false)
        {
            // Uses a short-lived connection that the finally block always closes, with the same
            // timeout switch as the query methods.
            object returnValue = null;
            SqlConnection conn = null;
            try
            {
                commandText = UniformCommandText(commandText);
                conn = new SqlConnection(connStr);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                cmd.CommandType = commandType;
                SetCommandParameter(cmd, commandParameters);
                // ExecuteScalar returns the first column of the first row. It gives null when
                // there are no rows, and DBNull.Value when that cell is SQL NULL.
                returnValue = cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// 数据执行
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">执行语句</param>
        /// <param name="commandParameters">参数列表</param>
        /// <param name="commandType">执行语句类型</param>
        /// <param name="useTran">是否启用事务</param>
        /// <param name="excuteLongTime">是否是长时间执行语句</param>
        /// <returns>影响行数</returns>
        public override int ExecuteNonQuery(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool useTran = false, bool excuteLongTime = false)
        {
            // Runs a single command. useTran wraps only that one statement, which matters for
            // batches of several statements in one commandText.
            int intAffectedRows = 0;
            SqlConnection conn = null;
            SqlTransaction tran = null;
            try
            {
                commandText = UniformCommandText(commandText);
                conn = new SqlConnection(connStr);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                cmd.CommandTimeout = excuteLongTime ? ExcuteLongTimeout : ExcuteTimeout;
                cmd.CommandType = commandType;
                if (useTran)
                {
                    tran = conn.BeginTransaction();
                    cmd.Transaction = tran;
                }
                // Parameters are set after the transaction is attached. A null array leaves the
                // command without parameters.
                SetCommandParameter(cmd, commandParameters);
                // The returned count is the server's row count, or -1 when none is reported.
                intAffectedRows = cmd.ExecuteNonQuery();
                // Commits only when the statement succeeded. On failure, the catch rolls the
                // transaction back before rethrowing.
                if (useTran)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                if (useTran)
                    tran.Rollback();
                intAffectedRows = 0;
                throw ex;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return intAffectedRows;
        }

        /// <summary>
        /// 数据执行,有超时时间限制.
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">执行语句</param>
        /// <param name="timeout">超时时间</param>
        /// <param name="commandParameters">参数列表</param>
        /// <returns>影响行数</returns>
        public override int ExecuteNonQueryWithTimeout(string connStr, string commandText, int timeout, DbPars[] commandParameters = null)
        {
            // Always runs commandText as a stored procedure name with the caller's timeout in
            // seconds, where 0 means no limit. Unlike the other execute methods, the text is not
            // passed through UniformCommandText.
            int intAffectedRows = 0;
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(connStr);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                cmd.CommandTimeout = timeout;
                cmd.CommandType = CommandType.StoredProcedure;
                SetCommandParameter(cmd, commandParameters);
                intAffectedRows = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                intAffectedRows = 0;
                throw ex;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return intAffectedRows;
        }

        /// <summary>
        /// 数据执行,用于执行含有输出参数执行
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="commandText">执行语句</param>
        /// <param name="outPutValues">输出参数列表</param>
        /// <param name="commandParameters">参数列表</param>
        /// <param name="commandType">执行语句类型</param>
        /// <param name="dbTran">事务对象</param>
        /// <returns>影响行数</returns>
        public override int ExecuteNonQuery(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, IDbTransaction dbTran = null)
        {
            // When a transaction is supplied, the command runs on that transaction's connection.
            // Committing, rolling back and closing are left to the caller. Without one, the method
            // opens and closes its own connection.
            int intAffectedRows = 0;
            SqlConnection conn = null;
            // The "as" cast gives null for a transaction that is not a SqlTransaction. In that
            // case the method falls back to a new connection and runs outside that transaction.
            SqlTransaction tran = dbTran == null ? null : dbTran as SqlTransaction;
            outPutValues = null;
            try
            {
                commandText = UniformCommandText(commandText);
                if (tran != null)
                {
                    // The borrowed connection is used as it is, so it must still be open.
                    conn = tran.Connection;
                }
                else
                {
                    conn = new SqlConnection(connStr);
                    conn.Open();
                }
                SqlCommand cmd = conn.CreateCommand();
                cmd = conn.CreateCommand();
                if (tran != null)
                {
                    cmd.Transaction = tran;
                }
                cmd.CommandText = commandText;
                // Always uses the normal ExcuteTimeout, whether or not a transaction is passed in.
                cmd.CommandTimeout = ExcuteTimeout;
                cmd.CommandType = commandType;
                SetCommandParameter(cmd, commandParameters);
                intAffectedRows = cmd.ExecuteNonQuery();
                int count = 0;
                // Output values are collected only for Direction Output entries, in array order,
                // after the command has run.
                if (commandParameters != null)
                {
                    count = commandParameters.Count(x => x.Direction == ParameterDirection.Output);
                }
                if (count > 0)
                {
                    int intLoop = 0;
                    outPutValues = new object[count];
                    foreach (var parm in commandParameters.Where(x => x.Direction == ParameterDirection.Output).ToList())
                    {
                        outPutValues[intLoop++] = cmd.Parameters[parm.ParameterName].Value;
                    }
                }
            }
            catch (Exception ex)
            {
                intAffectedRows = 0;
                SysLogHelper.Error(_sysLogChannel, ex);
                throw ex;
            }
            finally
            {
                // Closes only a connection this method opened. A connection that belongs to a
                // caller's transaction stays open for the caller.
                if (tran == null && conn != null)
                    conn.Close();
            }
            return intAffectedRows;
        }

        /// <summary>
        /// 数据更新、删除、插入操作参数赋值
        /// </summary>
        /// <param name="cmd">执行更新、删除、插入操作对象</param>
        /// <param name="dictParam">参数对象列表</param>
        /// <param name="outPutParams">输出参数符合 Oracle专用</param>
        private void SetCommandParameter(SqlCommand cmd, Dictionary<string, object> dictParam, string[] outPutParams = null)
        {
            //入参赋值
            if (dictParam != null)
            {
                // Existing parameters are cleared only when a dictionary is given, so a null
                // dictionary leaves the previous values in place.
                cmd.Parameters.Clear();
                // Any with a lambda that always returns false visits every entry. It is used here
                // as a loop and its result is ignored.
                dictParam.Any(p =>
                {
                    // Dictionary keys become parameter names unchanged, so they must include any @
                    // prefix used in the SQL. A null value is sent as DBNull, and the SQL type is
                    // inferred from the value.
                    cmd.Parameters.Add(new SqlParameter() { Value = p.Value == null ? DBNull.Value : p.Value, ParameterName = p.Key });
                    return false;
                });
            }
            if (outPutParams != null)
            {
                foreach (string s in outPutParams)
                {
                    // The extra output parameters get Size 200 and no explicit type.
                    cmd.Parameters.Add(new SqlParameter() { ParameterName = s, Size = 200, Direction = ParameterDirection.Output });
                }
            }
        }

        /// <summary>
        /// 数据更新、删除、插入操作参数赋值
        /// </summary>
        /// <param name="cmd">执行更新、删除、插入操作对象</param>
        /// <param name="dictParam">参数对象列表</param>
        /// <param name="outPutParams">输出参数符合 Oracle专用</param>
        private void SetCommandParameter(SqlCommand cmd, DbPars[] dictParam, string[] outPutParams = null)
        {
            //入参赋值
            if (dictParam != null)
            {
                cmd.Parameters.Clear();
                // Any with a lambda that always returns false visits every parameter. The result
                // of Any is not used.
                dictParam.Any(p =>
                {
                    // Unlike the dictionary overload, this one copies Size, Direction and
                    // SqlDbType from each DbPars, so the type is fixed rather than inferred from
                    // the value.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        Value = p.Value == null ? (object)DBNull.Value : p.Value,
                        ParameterName = p.ParameterName,
                        Size = p.Size,
                        Direction = p.Direction,
                        SqlDbType = p.SqlDbType
                    });
                    return false;
                });
            }
            if (outPutParams != null)
            {
                foreach (string s in outPutParams)
                {
                    cmd.Parameters.Add(new SqlParameter() { ParameterName = s, Size = 200, Direction = ParameterDirection.Output });
                }
            }
        }

        /// <summary>
        /// 数据更新、删除、插入操作参数赋值
        /// </summary>
        /// <param name="cmd">执行更新、删除、插入操作对象</param>
        /// <param name="parameters">参数对象列表</param>
        private void SetCommandParameter(SqlCommand cmd, DbPars[] parameters)
        {
            //入参赋值
            if (parameters != null)
            {
                // Two-argument calls with a DbPars array bind to this overload rather than the one
                // with an optional outPutParams, because C# prefers a candidate that needs no
                // default arguments.
                cmd.Parameters.Clear();
                parameters.Any(p =>
                {
                    // Copies each DbPars onto a new SqlParameter. A null value becomes DBNull, so
                    // the SQL sees NULL.
                    cmd.Parameters.Add(new SqlParameter()
                    {
                        Value = p.Value == null ? (object)DBNull.Value : p.Value,
                        ParameterName = p.ParameterName,
                        Size = p.Size,
                        Direction = p.Direction,
                        SqlDbType = p.SqlDbType
                    });
                    return false;
                });
            }
        }

        /// <summary>
        /// 使用BulkCopy插入数据
        /// </summary>
        /// <typeparam name="T">数据对象Orm类型</typeparam>
        /// <param name="connStr">数据库连接字符串</param>
        /// <param name="objData">数据对象Orm</param>
        /// <returns>执行结果  true:执行成功 false:执行失败</returns>
        public override bool BulkCopyOrmData<T>(string connStr, List<T> objData)
        {
            // Inserts a list of objects into the table named after T, inside one transaction. On
            // success the whole list is committed; on failure it is rolled back and rethrown.
            // Since a failure ends in the rethrow, the method only ever returns true.
            bool blResult = true;
            SqlConnection conn = null;
            SqlTransaction tran = null;
            SqlBulkCopy bulk = null;
            try
            {
                // BeginTransaction on the next line needs an open connection, so this relies on
                // CreateConnection returning one that is already open.
                conn = CreateConnection(connStr) as SqlConnection;
                tran = conn.BeginTransaction();

                bulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, tran);
                Type entityType = typeof(T);
                // The destination table is T's simple type name. For a class Order, rows go to the
                // table Order.
                bulk.DestinationTableName = entityType.Name;
                // BatchSize equals the row count, so the whole list is sent as a single batch.
                bulk.BatchSize = objData.Count;

                DataTable dt = new DataTable();
                // No column mappings are added, so SqlBulkCopy matches DataTable columns to table
                // columns by position. The order of T's public properties must therefore line up
                // with the table's column order.
                PropertyInfo[] properties = entityType.GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    dt.Columns.Add(property.Name);
                }
                foreach (T model in objData)
                {
                    DataRow dr = dt.NewRow();
                    foreach (PropertyInfo property in properties)
                    {
                        // Each property value is stored into a string-typed column. The server
                        // converts the values to the destination column types during the copy.
                        dr[property.Name] = property.GetValue(model, null);
                    }
                    dt.Rows.Add(dr);
                }
                bulk.WriteToServer(dt);
                // The commit runs only after WriteToServer has sent every row.
                tran.Commit();
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                blResult = false;
                tran.Rollback();
                throw ex;
            }
            finally
            {
                if (bulk != null)
                    bulk.Close();
                if (conn != null)
                    conn.Close();
            }
            return blResult;
        }

        /// <summary>
        /// 批量保存数据
        /// </summary>
        /// <param name="connStr">数据库连接字符串</param>
        /// <param name="selectCommand">查询更新数据库表的语句 例："select * from " + publishInfo.DbCategory + " with (holdlock)"</param>
        /// <param name="ds">DataSet对象,在此对象里更新要批量保存的数据</param>
        public override void BulkUpdate(string connStr, string selectCommand, DataSet ds)
        {
            // The adapter opens and closes the connection itself during Update, so the connection
            // is not opened here.
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlConnection conn = new SqlConnection(connStr);
            adapter.SelectCommand = new SqlCommand(selectCommand, conn);
            // Building the SqlCommandBuilder attaches it to the adapter, so it can generate
            // insert, update and delete commands from selectCommand. Update and delete commands
            // need the select to return a primary key or unique column.
            SqlCommandBuilder comBuilder = new SqlCommandBuilder(adapter);
            // Update(DataSet) works on the table named "Table" in ds, which is the adapter's
            // default source table. Each row's RowState decides whether it is inserted, updated or
            // deleted.
            adapter.Update(ds);
        }

        /// <summary>
        /// 使用BulkCopy插入数据
        /// </summary>
        /// <param name="connStr">数据库连接字符串</param>
        /// <param name="dt">数据</param>
        /// <param name="tableName">表名称</param>
        /// <returns>执行结果  true:执行成功 false:执行失败</returns>
        public override bool BulkCopy(string connStr, DataTable dt, string tableName)
        {
            // Copies a prepared DataTable into tableName inside one transaction. Like
            // BulkCopyOrmData, a failure ends in a rethrow, so the method only returns true.
            bool blResult = true;
            SqlConnection conn = null;
            SqlTransaction tran = null;
            SqlBulkCopy bulk = null;
            try
            {
                conn = CreateConnection(connStr) as SqlConnection;
                tran = conn.BeginTransaction();

                bulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, tran);
                bulk.DestinationTableName = tableName;
                // One batch holds all rows, and columns are matched by position because no
                // mappings are set.
                bulk.BatchSize = dt.Rows.Count;
                bulk.WriteToServer(dt);
                tran.Commit();
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                blResult = false;
                tran.Rollback();
                throw ex;
            }
            finally
            {
                if (bulk != null)
                    bulk.Close();
                if (conn != null)
                    conn.Close();
            }
            return blResult;
        }

        /// <summary>
        /// 使用BulkCopy批量插入数据
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="dt">数据</param>
        /// <param name="tableName">表名</param>
        /// <param name="execSqlBefore">表批量插入前执行sql语句</param>
        /// <param name="execSqlAfter">表批量插入后执行sql语句</param>
        public override void BulkCopy(string connStr, DataTable dt, string tableName, string execSqlBefore, string execSqlAfter)
        {
            // Runs an optional statement before the copy and another after it, on one connection
            // with no transaction. execSqlAfter also runs when the copy or the after-statement
            // fails, once the copy has been reached.
            bool blBulkInsert = false;
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                conn.Open();
                try
                {
                    if (!string.IsNullOrWhiteSpace(execSqlBefore))
                    {
                        using (SqlCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandType = CommandType.Text;
                            cmd.CommandText = execSqlBefore;
                            // The before and after statements each have a fixed timeout of 30
                            // seconds, independent of the base class timeouts.
                            cmd.CommandTimeout = 30;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Set just before the copy starts. A failure in execSqlBefore therefore leaves
                    // it false, and the catch then skips execSqlAfter.
                    blBulkInsert = true;
                    // KeepIdentity writes the source values into identity columns instead of
                    // letting the server generate them. KeepNulls stores nulls instead of column
                    // defaults. The null transaction means rows are not wrapped in a transaction
                    // here.
                    using (var bulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.KeepNulls, null))
                    {
                        bulk.DestinationTableName = tableName;
                        bulk.WriteToServer(dt);
                    }
                    if (!string.IsNullOrWhiteSpace(execSqlAfter))
                    {
                        using (SqlCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandType = CommandType.Text;
                            cmd.CommandText = execSqlAfter;
                            cmd.CommandTimeout = 30;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If execSqlAfter itself caused the failure, it runs a second time here before
                    // the original exception is rethrown.
                    if (blBulkInsert && !string.IsNullOrWhiteSpace(execSqlAfter))
                    {
                        using (DbCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandType = CommandType.Text;
                            cmd.CommandText = execSqlAfter;
                            cmd.CommandTimeout = 30;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 将查询的数据生成csv文件
        /// </summary>
        /// <param name="connStr">连接字符串</param>
        /// <param name="sqlCmd">执行语句</param>
        /// <param name="commandType">语句类型</param>
        /// <param name="commandParameters">参数列表</param>
        /// <param name="FileName">生成文件的全路径名</param>
        /// <param name="maxRows">最大记录条数</param>
        /// <param name="lastRowData">生成文件成功返回最后一行的数据</param>
        public override bool WriteCSVFlie(string connStr, string sqlCmd, CommandType commandType, DbPars[] commandParameters, string FileName, out int maxRows, out string lastRowData)
        {
            // Writes the query result to FileName as tab-separated text, with a header line of
            // column names followed by one line per row. It reports the row count and the last
            // data line.
            bool blResult = true;
            maxRows = 0;
            lastRowData = string.Empty;
            FileStream objStream = null;
            Encoding coding = null;
            StreamWriter sw = null;
            SqlConnection conn = null;
            try
            {
                // FileMode.Create overwrites any existing file at this path.
                objStream = new FileStream(FileName, FileMode.Create);
                // Text is written in the gb2312 code page, so the reader of the file must decode
                // it with that encoding.
                coding = Encoding.GetEncoding("gb2312");
                sw = new StreamWriter(objStream, coding);
                conn = new SqlConnection(connStr);
                conn.Open();
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = commandType;
                    cmd.CommandText = sqlCmd;
                    // Always uses the long timeout. Unlike most methods here, sqlCmd is not passed
                    // through UniformCommandText.
                    cmd.CommandTimeout = ExcuteLongTimeout;
                    SetCommandParameter(cmd, commandParameters);
                    DbDataReader da = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    int intRowcount = 0;
                    string strData = string.Empty;
                    while (da.Read())
                    {
                        // The header is written together with the first row, so an empty result
                        // leaves an empty file, maxRows 0 and lastRowData empty.
                        if (intRowcount == 0)
                        {
                            string title = string.Empty;
                            for (int i = 0; i < da.FieldCount; i++)
                            {
                                if (i == da.FieldCount - 1)
                                {
                                    title = title + da.GetName(i);
                                }
                                else
                                {
                                    title = title + da.GetName(i) + '\t';
                                }
                            }
                            sw.WriteLine(title);
                        }
                        strData = string.Empty;
                        for (int j = 0; j < da.FieldCount; j++)
                        {
                            // Binary and NULL cells are both written as the literal text null, so
                            // the two cannot be told apart in the file.
                            if (da[j].GetType() == typeof(byte[]) || da[j] is DBNull)
                            {
                                if (j == da.FieldCount - 1)
                                {
                                    strData = strData + "null";
                                }
                                else
                                {
                                    strData = strData + "null" + '\t';
                                }
                                continue;
                            }
                            if (j == da.FieldCount - 1)
                            {
                                // Values are trimmed, and tabs and line breaks are removed, so
                                // each record stays on one line with a fixed column count. A row
                                // of 1, "a\tb" and NULL becomes "1\tab\tnull".
                                strData = strData + da[j].ToString().Trim().Replace("\t", "").Replace("\n", "").Replace("\r", "");
                            }
                            else
                            {
                                strData = strData + da[j].ToString().Trim().Replace("\t", "").Replace("\n", "").Replace("\r", "") + '\t';
                            }
                        }
                        sw.WriteLine(strData);
                        ++intRowcount;
                    }
                    // maxRows counts data rows only, not the header line.
                    maxRows = intRowcount;
                    // strData still holds the final row written, because it is reset only at the
                    // start of each row.
                    lastRowData = strData;
                    // Closing the reader also closes the connection, because of CloseConnection.
                    da.Close();
                }
            }
            catch (Exception ex)
            {
                blResult = false;
                throw ex;
            }
            finally
            {
                // Flushing and closing happen on failure too, so a failed export leaves whatever
                // rows were written up to that point in the file.
                if (sw != null)
                    sw.Flush();
                if (sw != null)
                    sw.Close();
                if (objStream != null)
                    objStream.Close();
                if (conn != null)
                    conn.Close();
            }

            return blResult;
        }
    }
}
