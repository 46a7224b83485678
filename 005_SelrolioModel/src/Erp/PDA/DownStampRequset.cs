using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 下载时间戳的请求实体
    /// </summary>
    public class DownStampRequset
    {
        /// <summary>
        /// 下载表名
        /// </summary>
        [DataDesc("", "", "下载表名")]
        public string TableName { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }

    }
    /// <summary>
    /// 下载时间戳的请求实体
    /// </summary>
    public class DownStampRequset2
    {
        /// <summary>
        /// 下载表名
        /// </summary>
        [DataDesc("", "", "下载表名")]
        public string TableName { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }

    }
	
}
