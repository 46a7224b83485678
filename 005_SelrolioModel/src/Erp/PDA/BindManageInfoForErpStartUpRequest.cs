using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取移动elite客户信息
    /// </summary>
	public class BindManageInfoForErpStartUpRequest
	{
        /// <summary>
        /// 客户编号
        /// </summary>
        [DataDesc("", "", "客户编号")]
        public string CustId { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { get; set; }
	}
}
