namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// Pda Restful 配置信息响应实体
    /// </summary>
    public class PdaRestfulConfigResp
    {
        /// <summary>
        /// Restful服务使用的IP
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// Restful服务使用的端口
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// 商家助手产品编码
        /// </summary>
        public string ProductCodeForMerchantAssistant { get; set; }
        /// <summary>
        /// 是否正在运行Pda Restful服务1正在运行 0未运行
        /// </summary>
        public string IsRuning { get; set; }
    }
}
