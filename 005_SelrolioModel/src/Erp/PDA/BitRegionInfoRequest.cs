using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取商区域信息请求实体
    /// </summary>
	public class BitRegionInfoRequest
	{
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
