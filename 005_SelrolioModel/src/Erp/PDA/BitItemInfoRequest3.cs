using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获得指定商品的指定门店的零售价信息
    /// </summary>
	public class BitItemInfoRequest3
	{
        /// <summary>
        /// 商品编码
        /// </summary>
        [DataDesc("", "", "商品编码")]
        public string itemno { get; set; }

        /// <summary>
        /// 零售价序号
        /// </summary>
        [DataDesc("", "", "零售价序号")]
        public decimal flow_id { get; set; }

        /// <summary>
        /// 门(机)店编码
        /// </summary>
        [DataDesc("", "", "门(机)店编码")]
        public string branch_no { get; set; }

 
        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }
	}
}
