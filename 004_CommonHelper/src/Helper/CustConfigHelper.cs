using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Selrolio.Model.Api;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.Config;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 客户门店配置（程序目录下 CustConfig\CustConfig.json、CustSet.json、CustSys.json、CustSetCom.json）
    /// </summary>
    public static class CustConfigHelper
    {
        private static readonly object _lock = new object();
        private static List<CustConfigModel> _custConfigs;
        private static CustSetComModel _custSetCom;

        private const string CustConfigFile = "CustConfig\\CustConfig.json";
        private const string CustSetFile = "CustConfig\\CustSet.json";
        private const string CustSysFile = "CustConfig\\CustSys.json";
        private const string CustSetComFile = "CustConfig\\CustSetCom.json";

        /// <summary>
        /// 服务实例标识（服务名后缀）
        /// </summary>
        public static string Rolled
        {
            get { return ConfigurationManager.AppSettings["Rolled"]; }
        }

        /// <summary>
        /// 当前配置（首次从文件读取）
        /// </summary>
        public static List<CustConfigModel> GetInstrance()
        {
            lock (_lock)
            {
                if (_custConfigs == null)
                {
                    _custConfigs = GetInstranceByFile();
                }
                return _custConfigs;
            }
        }

        /// <summary>
        /// 从配置文件读取配置，门店设置和系统参数按客户号、门店编码并入门店配置
        /// </summary>
        public static List<CustConfigModel> GetInstranceByFile()
        {
            var custConfigs = ReadFile<List<CustConfigModel>>(CustConfigFile) ?? new List<CustConfigModel>();
            var custSets = ReadFile<List<CustSetModel>>(CustSetFile) ?? new List<CustSetModel>();
            var custSyss = ReadFile<List<CustSysModel>>(CustSysFile) ?? new List<CustSysModel>();
            foreach (var cust in custConfigs)
            {
                cust.CustConfigBrs = cust.CustConfigBrs ?? new List<CustConfigBrsModel>();
                foreach (var br in cust.CustConfigBrs)
                {
                    br.CustSet = custSets.FirstOrDefault(x => x.CustId == cust.CustId && IsSameBranch(x.BranchNo, br.BranchNo))
                        ?? new CustSetModel { CustId = cust.CustId, BranchNo = br.BranchNo, IsEnable = "0" };
                    br.CustSys = custSyss.FirstOrDefault(x => x.CustId == cust.CustId && IsSameBranch(x.BranchNo, br.BranchNo))
                        ?? new CustSysModel { CustId = cust.CustId, BranchNo = br.BranchNo };
                }
            }
            return custConfigs;
        }

        /// <summary>
        /// 重置当前配置
        /// </summary>
        public static void ResetInstrance(List<CustConfigModel> custConfigs)
        {
            lock (_lock)
            {
                _custConfigs = custConfigs;
            }
        }

        /// <summary>
        /// 通道对应的客户配置和门店配置，未配置返回null
        /// </summary>
        public static Tuple<CustConfigModel, CustConfigBrsModel> GetCustConfig(SysLogChannel sysLogChannel)
        {
            return sysLogChannel == null ? null : GetCustConfig(sysLogChannel.custId, sysLogChannel.branchNo);
        }

        /// <summary>
        /// 客户号、门店编码对应的客户配置和门店配置，未配置返回null
        /// </summary>
        public static Tuple<CustConfigModel, CustConfigBrsModel> GetCustConfig(int custId, string branchNo)
        {
            foreach (var cust in GetInstrance().Where(x => x.CustId == custId))
            {
                var br = cust.CustConfigBrs?.FirstOrDefault(x => IsSameBranch(x.BranchNo, branchNo));
                if (br != null)
                {
                    return Tuple.Create(cust, br);
                }
            }
            return null;
        }

        /// <summary>
        /// 全部配置的渠道
        /// </summary>
        public static List<SysChannelResp> GetCustConfigAll()
        {
            return GetInstrance().SelectMany(cust => (cust.CustConfigBrs ?? new List<CustConfigBrsModel>()).Select(br => new SysChannelResp
            {
                CustId = cust.CustId,
                BranchNo = br.BranchNo,
                ProductCode = cust.ProductCode,
                IsEnable = br.CustSet?.IsEnable
            })).ToList();
        }

        /// <summary>
        /// 是否配置中的最后一个门店
        /// </summary>
        public static bool IsLastCustConfig(int custId, string branchNo)
        {
            var cust = GetInstrance().LastOrDefault();
            return cust != null && cust.CustId == custId && IsSameBranch(cust.CustConfigBrs?.LastOrDefault()?.BranchNo, branchNo);
        }

        /// <summary>
        /// 当前配置写回 CustConfig.json
        /// </summary>
        public static void UpdateCustConfigFile()
        {
            FileHelper.WriteFile(FileHelper.GetCurrentServicePath(CustConfigFile), JsonHelper.ToJsonStr(GetInstrance()));
        }

        /// <summary>
        /// 当前门店设置写回 CustSet.json
        /// </summary>
        public static void UpdateCustSetFile()
        {
            var custSets = GetInstrance().SelectMany(x => x.CustConfigBrs ?? new List<CustConfigBrsModel>()).Select(x => x.CustSet).Where(x => x != null).ToList();
            FileHelper.WriteFile(FileHelper.GetCurrentServicePath(CustSetFile), JsonHelper.ToJsonStr(custSets));
        }

        /// <summary>
        /// 公共设置（CustSetCom.json）
        /// </summary>
        public static CustSetComModel GetCustSetComInstrance()
        {
            lock (_lock)
            {
                if (_custSetCom == null)
                {
                    _custSetCom = ReadFile<CustSetComModel>(CustSetComFile) ?? new CustSetComModel();
                }
                return _custSetCom;
            }
        }

        /// <summary>
        /// 门店信息同步到平台
        /// </summary>
        public static KmmResult<SetCustBranchInfoRes> SetCustBranchInfo(CustBranchInfo custBranchInfo, SysLogChannel sysLogChannel)
        {
            string url = AppConfigHelper._baseUrl + "/api/base/ClientSync/SetCustBranchInfo";
            var result = HttpHelper.PostHttp<KmmResult<SetCustBranchInfoRes>>(sysLogChannel, url, JsonHelper.ToJsonStr(custBranchInfo));
            return result.Item1 && result.Item2 != null ? result.Item2 : new KmmResult<SetCustBranchInfoRes>().Error("-1", "门店信息同步失败");
        }

        private static T ReadFile<T>(string fileName) where T : class
        {
            string json = FileHelper.ReadAllTextDefault(FileHelper.GetCurrentServicePath(fileName));
            return string.IsNullOrWhiteSpace(json) ? null : JsonHelper.ToJsonT<T>(json);
        }

        private static bool IsSameBranch(string branchNo1, string branchNo2)
        {
            return (branchNo1 ?? "").Trim() == (branchNo2 ?? "").Trim();
        }
    }
}
