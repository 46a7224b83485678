/*
 * Business-layer access to system settings, where most methods hand straight off to a settings
 * DAO. Lookup by key first checks a cached list stored under "SysSetting" and falls back to the
 * DAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selrolio.Lib.Helper;
using LordaTec.Model;
using LordaTec.DAO;

namespace LordaTec.BLL
{
    public class SysSettingBLL
    {
        private SysSettingDao _sysDao = null;
        private SysLogChannel _custBr = null;

        public SysSettingBLL(SysLogChannel custBr) 
        {
            _custBr = custBr;
            // The same channel object is passed to the DAO factory and kept in _custBr for the
            // cache lookups in GetSysSettingById.
            _sysDao = ObjectFactoryHelper<SysSettingDao>.GetInstrance(custBr);
        }

        public DataTable GetSysSettingDt() 
        {
            DataTable dt = _sysDao.GetSysSettingDt();
            return dt;
        }

        public int GetSysSettingTracingMaxFlowId()
        {
            return _sysDao.GetSysSettingTracingMaxFlowId();
        }

        public bool IsExistsSysSettingTracing()
        {
            return _sysDao.IsExistsSysSettingTracing();
        }

        public string GetSysSettingValueById(string Id)
        {
            return _sysDao.GetSysSettingValueById(Id);
        }

        /// <summary>
        /// Returns the first cached entry whose Id equals Key. If the cache list is null or has no
        /// match, it returns a new setting with Id = Key and the value read through the DAO.
        /// </summary>
        public SysSetting GetSysSettingById(string Key)
        {
            List<SysSetting> lstSysSetting = CacheHelper.Get<List<SysSetting>>(_custBr, "SysSetting");
            SysSetting SysSettingR = new SysSetting();
            SysSettingR.Id = "";
            SysSettingR.Value = "";

            if (lstSysSetting != null && lstSysSetting.Where(a=>a.Id== Key).Count()>0)
            {
                SysSettingR= lstSysSetting.Where(a => a.Id == Key).First();
            }
            else
            {
                SysSettingR.Id = Key;
                // The fetched setting is not added to the cache, so each cache miss queries the
                // store again.
                SysSettingR.Value = GetSysSettingValueById(Key);
            }
                       
            return SysSettingR;
        }

        public List<SysSetting> GetSysSettingByIds(string Ids) 
        {
            return _sysDao.GetSysSettingByIds(Ids);
        }
    }
}
