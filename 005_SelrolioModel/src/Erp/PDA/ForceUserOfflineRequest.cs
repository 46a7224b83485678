/*
 * Carries the integer customer number, integer product type and user account used to force a user
 * offline; unlike AppUserRequest it has a user account and no signature.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 强制下线请求实体
    /// </summary>
	public class ForceUserOfflineRequest
	{
        [DataDesc("", "", "")]
        public int custid{set;get;}//客户号
        [DataDesc("", "", "")]
        public int producttype { set; get; }//1.OMP，2PDA，3PLUS
        [DataDesc("", "", "")]
        public string userno { set; get; }//用户账号
	}
}
