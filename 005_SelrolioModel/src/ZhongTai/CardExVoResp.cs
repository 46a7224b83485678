using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员卡账户信息
    /// </summary>
    public class CardExVoResp
    {
        /// <summary>
        /// 中台返回的账户字段，原样保留
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; set; }
    }
}
