using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取门(机)店商品帐管理表信息请求实体
    /// </summary>
	public class BitItemSupRequest
	{
        /// <summary>
        /// 起始版本号
        /// </summary>
        [DataDesc("", "", "起始版本号")]
        public string row_version { get; set; }

        /// <summary>
        /// 门(机)店编码
        /// </summary>
        [DataDesc("", "", "门(机)店编码")]
        public string branch_no { get; set; }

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
