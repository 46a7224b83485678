/*
 * Holds the three values sent to force an app user offline: an integer customer number, an integer
 * product type and a signature string, each tagged with DataDesc.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 用户请求强制下线实体
    /// </summary>
	public class AppUserRequest
	{
        [DataDesc("", "", "客户号")]
        public int custid { set; get; }

        [DataDesc("", "", "1.OMP，2PDA，3PLUS")]
        public int producttype { set; get; }

        [DataDesc("", "", "签名")]
        public string sig { set; get; }
	}
}
