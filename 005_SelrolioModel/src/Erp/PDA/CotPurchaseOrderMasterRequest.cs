using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 要货单主表上传请求实体
    /// </summary>
	public class CotPurchaseOrderMasterRequest
	{
        /// <summary>
        /// 门(机)店编码
        /// </summary>
        [DataDesc("", "", "门(机)店编码")]
        public string branch_no { set; get; }

        /// <summary>
        /// 日期
        /// </summary>
        [DataDesc("", "", "日期")]
        public string approve_date { get; set; }

        /// <summary>
        /// 身份认证码
        /// </summary>
        [DataDesc("", "", "身份认证码")]
        public string access_token { set; get; }//身份认证码

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }//数据签名
    }
}
