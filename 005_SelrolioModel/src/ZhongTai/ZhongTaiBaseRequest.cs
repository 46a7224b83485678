using Newtonsoft.Json;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台接口通用请求参数
    /// </summary>
    public class ZhongTaiBaseRequest
    {
        public string loginCode { get; set; }
        public string loginKey { get; set; }
        public string macAddress { get; set; }
        public object reqData { get; set; }
        public string timestamp { get; set; }
        public string sign { get; set; }

        /// <summary>
        /// 登录签名原串：mac地址在第一个，不带商户编号
        /// </summary>
        public string GetLoginSign()
        {
            return macAddress + (reqData as string ?? JsonConvert.SerializeObject(reqData)) + timestamp + loginKey;
        }

        /// <summary>
        /// 业务接口签名原串：mac地址在第一个，总是带入商户编号
        /// </summary>
        public string GetSign()
        {
            return macAddress + loginCode + (reqData as string ?? JsonConvert.SerializeObject(reqData)) + timestamp + loginKey;
        }
    }
}
