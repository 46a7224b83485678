using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取商品多位单位表信息请求实体
    /// </summary>
	public class BitItemUnitRequest2
	{
        /// <summary>
        /// 当前页
        /// </summary>
        [DataDesc("", "", "当前页")]
        public string currpageindex { get; set; }

        /// <summary>
        /// 每页显示的记录数
        /// </summary>
        [DataDesc("", "", "每页显示的记录数")]
        public string pagesize { get; set; }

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
