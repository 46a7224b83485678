using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;

namespace Selrolio.Lib.Imps
{
    /// <summary>
    /// 数据源基类，各数据库类型实现具体的访问方法
    /// </summary>
    public abstract class IDBDataSource
    {
        /// <summary>
        /// 日志通道
        /// </summary>
        protected readonly SysLogChannel _sysLogChannel;

        /// <summary>
        /// 命令超时时间（秒）
        /// </summary>
        protected int ExcuteTimeout { get; set; } = 30;

        /// <summary>
        /// 长时间执行命令的超时时间（秒）
        /// </summary>
        protected int ExcuteLongTimeout { get; set; } = 600;

        protected IDBDataSource(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
        }

        /// <summary>
        /// 统一命令文本（去掉首尾空白）
        /// </summary>
        protected virtual string UniformCommandText(string commandText)
        {
            return commandText?.Trim();
        }

        /// <summary>
        /// 创建并打开数据库连接
        /// </summary>
        protected virtual IDbConnection CreateConnection(string connStr)
        {
            var conn = new SqlConnection(connStr);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 打开连接并开始事务，事务结束后由调用方关闭连接
        /// </summary>
        public virtual IDbTransaction BeginTransaction(string connStr, IsolationLevel isolationLevel)
        {
            return CreateConnection(connStr).BeginTransaction(isolationLevel);
        }

        public abstract bool TestConnection(string conStr);

        public abstract string GetDBCurrentTime();

        public abstract string GetLeftColumnSymbol();

        public abstract string GetRightColumnSymbol();

        public abstract string GetParameterSymbol();

        public abstract string GetPageSql(string strSql, int intPageNo, int intPageSize, string strSortBy);

        public abstract DataSet QueryData(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false);

        public abstract List<T> QueryData<T>(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false, bool isPda = false) where T : class;

        public abstract DataSet QueryData(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false);

        public abstract List<T> QueryData<T>(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false, bool isPda = false) where T : class;

        public abstract int SaveData(string connStr, string commandText, List<Dictionary<string, object>> lstParameters, CommandType commandType = CommandType.Text, bool useTran = false);

        public abstract object ExecuteScalar(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool excuteLongTime = false);

        public abstract int ExecuteNonQuery(string connStr, string commandText, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, bool useTran = false, bool excuteLongTime = false);

        public abstract int ExecuteNonQueryWithTimeout(string connStr, string commandText, int timeout, DbPars[] commandParameters = null);

        public abstract int ExecuteNonQuery(string connStr, string commandText, out object[] outPutValues, DbPars[] commandParameters = null, CommandType commandType = CommandType.Text, IDbTransaction dbTran = null);

        public abstract bool BulkCopyOrmData<T>(string connStr, List<T> objData);

        public abstract void BulkUpdate(string connStr, string selectCommand, DataSet ds);

        public abstract bool BulkCopy(string connStr, DataTable dt, string tableName);

        public abstract void BulkCopy(string connStr, DataTable dt, string tableName, string execSqlBefore, string execSqlAfter);

        public abstract bool WriteCSVFlie(string connStr, string sqlCmd, CommandType commandType, DbPars[] commandParameters, string FileName, out int maxRows, out string lastRowData);
    }
}
