using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 手机皮肤信息请求请求实体
    /// </summary>
	public class CustImgSettingRequest
	{
        /// <summary>
        /// 客户号
        /// </summary>
        [DataDesc("", "", "客户号")]
        public int custid { get; set; }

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
