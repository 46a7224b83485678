using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取（提交）零售价请求实体
    /// </summary>
	public class BitItemPriceRequest4
	{
        /// <summary>
        /// 零售价
        /// </summary>
        [DataDesc("", "", "零售价")]
        public string sale_price { get; set; }

        /// <summary>
        /// 门(机)店编码
        /// </summary>
        [DataDesc("", "", "门(机)店编码")]
        public string branch_id { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataDesc("", "", "商品编码")]
        public int item_id { get; set; }

        /// <summary>
        /// 单位换算系数
        /// </summary>
        [DataDesc("", "", "单位换算系数")]
        public string unit_factor { get; set; }

        /// <summary>
        /// 条码1
        /// </summary>
        [DataDesc("", "", "条码1")]
        public string item_subno1 { get; set; }

        /// <summary>
        /// 条码2
        /// </summary>
        [DataDesc("", "", "条码2")]
        public string item_subno2 { get; set; }



    }
}
