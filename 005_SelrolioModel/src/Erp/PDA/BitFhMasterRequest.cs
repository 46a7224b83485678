using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取发货主表数据请求实体类
    /// </summary>
	public class BitFhMasterRequest
	{
        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataDesc("", "", "操作员编码")]
        public string as_operno { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        [DataDesc("", "", "起始日期")]
        public string as_from { get; set; }

        /// <summary>
        /// 终止日期
        /// </summary>
        [DataDesc("", "", "终止日期")]
        public string as_to { get; set; }

        /// <summary>
        /// 身份认证码
        /// </summary>
        [DataDesc("", "", "身份认证码")]
        public string access_token { set; get; }//身份认证码

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }
	}
}
