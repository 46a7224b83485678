/*
 * Gives data-access classes query and command methods that run against the connection string held
 * by a CurrCustConStr object. The constructor fetches the DBDataSourceHelper and CurrCustConStr
 * instances through their GetInstrance factories, passing the given log channel to both. Each
 * public method then picks a command type and forwards its arguments to the matching
 * DBDataSourceHelper method, with _currCustConStr.Value as the connection string.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using System.Data;
using System.Collections.Generic;

namespace Selrolio.DI
{
    public class BaseDI
    {
        protected DBDataSourceHelper _dbDataSourceHelper;
        protected SysLogChannel _sysLogChannel;
        /// <summary>
        /// Its Value is read on every call and not cached, so each call uses whatever the object
        /// holds at that moment.
        /// </summary>
        protected CurrCustConStr _currCustConStr;

        public BaseDI(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
            _dbDataSourceHelper = DBDataSourceHelper.GetInstrance(sysLogChannel);
            _currCustConStr = ObjectFactoryHelper<CurrCustConStr>.GetInstrance(sysLogChannel);
        }

        public DataSet QueryData(string cmdText, DbPars[] cmdParameters = null, bool isSqlText = false, bool isLogSql=true, bool excuteLongTime = false)
        {
            // Commands are stored procedures unless isSqlText is true. For example, QueryData("p")
            // runs procedure p, while QueryData("select 1", isSqlText: true) runs the statement
            // itself.
            CommandType cmdType = CommandType.StoredProcedure;
            if (isSqlText)
            {
                cmdType = CommandType.Text;
            }
            return _dbDataSourceHelper.QueryData(_currCustConStr.Value, cmdText, cmdParameters, cmdType,isLogSql,excuteLongTime);
        }

        public List<T> QueryData<T>(string cmdText, DbPars[] cmdParameters = null, bool isSqlText = false, bool isLogSql = true, bool excuteLongTime = false, bool isPda = false) where T : class
        {
            CommandType cmdType = CommandType.StoredProcedure;
            if (isSqlText)
            {
                cmdType = CommandType.Text;
            }
            // isPda exists only on this typed overload and is passed straight through to the
            // helper.
            return _dbDataSourceHelper.QueryData<T>(_currCustConStr.Value, cmdText, cmdParameters, cmdType, isLogSql, excuteLongTime, isPda);
        }

        public T ExecuteScalar<T>(string cmdText, DbPars[] cmdParameters = null, bool isSqlText = false, bool isLogSql = true, bool excuteLongTime = false)
        {
            CommandType cmdType = CommandType.StoredProcedure;
            if (isSqlText)
            {
                cmdType = CommandType.Text;
            }
            return _dbDataSourceHelper.ExecuteScalar<T>(_currCustConStr.Value, cmdText, cmdParameters, cmdType, isLogSql, excuteLongTime);
        }

        /// <summary>
        /// Here useTran sits before isLogSql, unlike in the other methods, so positional callers
        /// must keep that order.
        /// </summary>
        public int ExecuteNonQuery(string cmdText, DbPars[] cmdParameters = null, bool isSqlText = false, bool useTran = false, bool isLogSql = true, bool excuteLongTime = false)
        {
            CommandType cmdType = CommandType.StoredProcedure;
            if (isSqlText)
            {
                cmdType = CommandType.Text;
            }

            // The arguments go to the helper in the same order as this method's own parameters,
            // with the command type inserted after cmdParameters.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, cmdText, cmdParameters, cmdType, useTran, isLogSql, excuteLongTime);
        }
    }    
}
