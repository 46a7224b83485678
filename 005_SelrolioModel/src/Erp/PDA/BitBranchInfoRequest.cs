using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取客户门店信息请求实体
    /// </summary>
	public class BitBranchInfoRequest
	{
        /// <summary>
        /// 起始版本号
        /// </summary>
        [DataDesc("", "", "起始版本号")]
        public string row_version { get; set; }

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
