using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Selrolio.Model.Sys;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 程序配置：appSettings 及程序目录下的 ErpItemSet.json、QuartzJobSet.json、LoanSet.json、ErpDBTableBakSet.json
    /// </summary>
    public static class AppConfigHelper
    {
        /// <summary>
        /// 基础平台接口地址
        /// </summary>
        public static string _baseUrl = ConfigurationManager.AppSettings["baseUrl"];

        /// <summary>
        /// PDA接口地址
        /// </summary>
        public static string _pdaUrl = ConfigurationManager.AppSettings["pdaUrl"];

        /// <summary>
        /// 商家助手接口地址
        /// </summary>
        public static string _merchantassistantUrl = ConfigurationManager.AppSettings["merchantassistantUrl"];

        /// <summary>
        /// 数据流接口地址
        /// </summary>
        public static string _flowUrl = ConfigurationManager.AppSettings["flowUrl"];

        /// <summary>
        /// 零售数据流接口地址
        /// </summary>
        public static string _retailFlowUrl = ConfigurationManager.AppSettings["retailFlowUrl"];

        /// <summary>
        /// 省心补货接口地址
        /// </summary>
        public static string _supplyUrl = ConfigurationManager.AppSettings["supplyUrl"];

        /// <summary>
        /// ERP接口地址
        /// </summary>
        public static string _erpUrl = ConfigurationManager.AppSettings["erpUrl"];

        /// <summary>
        /// 微平台接口地址
        /// </summary>
        public static string _wptUrl = ConfigurationManager.AppSettings["wptUrl"];

        /// <summary>
        /// 自助服务接口地址
        /// </summary>
        public static string _selfServiceUrl = ConfigurationManager.AppSettings["selfServiceUrl"];

        /// <summary>
        /// 贷款接口地址
        /// </summary>
        public static string _loanApiUrl = ConfigurationManager.AppSettings["loanApiUrl"];

        /// <summary>
        /// 文件上传接口地址
        /// </summary>
        public static string _LogUploadApiHost = ConfigurationManager.AppSettings["LogUploadApiHost"];

        /// <summary>
        /// 中台接口地址
        /// </summary>
        public static string _ZhongTaiApiHost = ConfigurationManager.AppSettings["ZhongTaiApiHost"];

        /// <summary>
        /// TCP服务器IP
        /// </summary>
        public static string _tcpServerIp = ConfigurationManager.AppSettings["tcpServerIp"];

        /// <summary>
        /// TCP服务器端口
        /// </summary>
        public static string _tcpServerPort = ConfigurationManager.AppSettings["tcpServerPort"];

        /// <summary>
        /// 优批文件目录
        /// </summary>
        public static string MPYouPiFileName = ConfigurationManager.AppSettings["MPYouPiFileName"];

        /// <summary>
        /// 管价标识，逗号分隔
        /// </summary>
        public static string CtrlPriceFlag = ConfigurationManager.AppSettings["CtrlPriceFlag"];

        /// <summary>
        /// 是否测试调试模式
        /// </summary>
        public static bool _isTestDebugMode = ConvertHelper.To<bool>(ConfigurationManager.AppSettings["isTestDebugMode"]);

        /// <summary>
        /// 汇总语句超时时间（秒）
        /// </summary>
        public static int _dbSummaryTimeOut = ConvertHelper.To<int>(ConfigurationManager.AppSettings["dbSummaryTimeOut"], 600);

        /// <summary>
        /// 程序版本号
        /// </summary>
        public static string GetVersionInstrance()
        {
            return ConfigurationManager.AppSettings["Version"];
        }

        /// <summary>
        /// 产品对应的ERP设置
        /// </summary>
        public static ErpItemSetModel GetErpItemSet(string productCode)
        {
            return GetJsonInstrance<ErpItemSetModel>("ErpItemSet.json")?.FirstOrDefault(x => x.ProductCode == productCode);
        }

        /// <summary>
        /// 任务调度设置
        /// </summary>
        public static List<QuartzJobSetModel> GetQuartzJobSetInstrance()
        {
            return GetJsonInstrance<QuartzJobSetModel>("QuartzJobSet.json");
        }

        /// <summary>
        /// 贷款数据设置
        /// </summary>
        public static List<LoanSetModel> GetLoanSetInstrance()
        {
            return GetJsonInstrance<LoanSetModel>("LoanSet.json");
        }

        /// <summary>
        /// ERP数据表备份还原设置
        /// </summary>
        public static List<ErpDBTableBakAndRestoreModel> GetErpDBTableBakSetInstrance()
        {
            return GetJsonInstrance<ErpDBTableBakAndRestoreModel>("ErpDBTableBakSet.json");
        }

        private static List<T> GetJsonInstrance<T>(string fileName)
        {
            return ObjectFactoryHelper<List<T>>.GetInstrance(fileName, () =>
            {
                string json = FileHelper.ReadAllTextDefault(FileHelper.GetCurrentPath(fileName), true);
                return string.IsNullOrWhiteSpace(json) ? new List<T>() : JsonHelper.ToJsonT<List<T>>(json);
            });
        }
    }
}
