using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 往来单位新增请求实体
    /// </summary>
	public class BitClientInfo_InsertRequest
	{
        /// <summary>
        /// 编码
        /// </summary>
        [DataDesc("", "", "客户单位编码")]    
        public string supcust_no { get; set; }

        /// <summary>
        /// 归属省市
        /// </summary>
        [DataDesc("", "", "归属省市")]
        public string region_no { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        [DataDesc("", "", "单位名称")]
        public string sup_name { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        [DataDesc("", "", "联系人")]
        public string link_man { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [DataDesc("", "", "地址")]
        public string sup_addr { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>
        [DataDesc("", "", "邮编")]
        public string zip { get; set; }

        /// <summary>
        /// 供应商电话
        /// </summary>
        [DataDesc("", "", "供应商电话")]
        public string sup_tel { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        [DataDesc("", "", "传真")]
        public string sup_fax { get; set; }

        /// <summary>
        /// 内部联系人
        /// </summary>
        [DataDesc("", "", "内部联系人")]
        public string order_man { get; set; }

        /// <summary>
        /// 批发价种
        /// </summary>
        [DataDesc("", "", "批发价种")]
        public string pifa_priceclass { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }

        /// <summary>
        /// 身份认证码
        /// </summary>
        [DataDesc("", "", "身份认证码")]
        public string access_token { set; get; }//身份认证码
	}
}
