/*
 * Carries what a client sends to ask for the newest app version: product type and customer number
 * as integers, and branch code, device identifier and current version as strings. Unlike most
 * requests here, it has no signature or access token.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取系统当前最新版本号请求
    /// </summary>
	public class AppVersionStatusRequest
	{
        [DataDesc("", "", "产品类型，1是OMP,2是PDA,3是PLUS")]
        public int producttype { set; get; }

        [DataDesc("", "", "客户号")]
        public int custid { set; get; }

        [DataDesc("", "", "门(机)店编码")]
        public string branchno { set; get; }

        [DataDesc("", "", "手机号")]
        public string imei { set; get; }

        [DataDesc("", "", "当前版本号")]
        public string currversion { set; get; }
	}
}
