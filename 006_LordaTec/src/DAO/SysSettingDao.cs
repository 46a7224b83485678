/*
 * Reads the SysSetting key/value table and the SysSettingTracing version counter through PDADI,
 * returning whole tables, single values or SysSetting objects. Scalar lookups turn a missing or
 * NULL result into 0 or an empty string.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using LordaTec.CommonUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LordaTec.Model;

namespace LordaTec.DAO
{
    /// <summary>
    /// 系统配置数据层
    /// </summary>
    public class SysSettingDao
    {
        PDADI _pdaDI = null;

        public SysSettingDao(SysLogChannel custBr)
        {
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
        }

        /// <summary>
        /// 获得系统配置
        /// </summary>
        /// <returns></returns>
        public DataTable GetSysSettingDt()
        {
            DataTable dt = new DataTable();

            string sql = " SELECT Id,value FROM SysSetting ";

            dt = _pdaDI.QueryData(sql, null, true).Tables[0];
            return dt;
        }

        public int GetSysSettingTracingMaxFlowId()
        {
            string sql = " select MAX(FlowId) from SysSettingTracing ";
            // MAX over an empty table gives NULL, which VarToInt turns into 0.
            return BaseUtil.VarToInt(_pdaDI.ExecuteScalar<object>(sql, isSqlText: true));
        }

        public bool IsExistsSysSettingTracing()
        {
            bool exists = false;
            // sysobjects has a row for the table only if it exists in the current database; when
            // there is none, the null scalar maps to 0 and false.
            string sql = string.Format(@" select 1 from sysobjects where id = object_id('SysSettingTracing') ");
            int count = BaseUtil.VarToInt(_pdaDI.ExecuteScalar<object>(sql, isSqlText: true));
            exists = count > 0 ? true : false;
            return exists;
        }

        /// <summary>
        /// 通过Id获得配置的参数值
        /// </summary>
        /// <returns></returns>
        public string GetSysSettingValueById(string Id)
        {
            string sql = " select Value from SysSetting where Id = @Id ";
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName = "@Id", Value = Id }
            };

            // An unknown Id returns "" rather than null.
            return BaseUtil.VarToStr(_pdaDI.ExecuteScalar<object>(sql, pars, isSqlText: true));
        }

        /// <summary>
        /// 通过Id集合获得配置的参数值集合
        /// </summary>
        /// <returns></returns>
        public List<SysSetting> GetSysSettingByIds(string Ids)
        {
            List<SysSetting> sysSettingLst = new List<SysSetting>();
            DataTable dt = new DataTable();

            // Ids is placed verbatim inside IN (...), so it must already be a valid list for the
            // Id column, quoted as that column needs; it is not parameterised.
            string sql = " select Id,Value from SysSetting where Id in (" + Ids + ") ";

            dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int x = 0; x < dt.Rows.Count; x++)
                {
                    // Id is trimmed, but Value keeps its spacing.
                    sysSettingLst.Add(new SysSetting()
                    {
                        Id = dt.Rows[x]["Id"].ToString().Trim(),
                        Value = dt.Rows[x]["Value"].ToString()
                    });
                }
            }
            return sysSettingLst;
        }
    }
}
