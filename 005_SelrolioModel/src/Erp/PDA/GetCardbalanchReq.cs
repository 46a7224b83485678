/*
 * Carries an access token, a signature and a member number for a card balance request.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;

namespace Selrolio.Model.Erp.PDA
{
    public class GetCardbalanchReq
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

        /// <summary>
        /// vip_no has no DataDesc attribute, unlike the other two properties.
        /// </summary>
        public string vip_no { get; set; }
    }
}
