/*
 * Carries only the access token used to check whether a user may operate on documents; it has no
 * signature field.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 进入单据页面鉴权，鉴权用户是否有操作单据的权限请求实体
    /// </summary>
    public class AuthorityVerificationRequest
    {
        [DataDesc("", "", "")]
        public string accesstoken { set; get; }//用户身份验证码
    }
}
