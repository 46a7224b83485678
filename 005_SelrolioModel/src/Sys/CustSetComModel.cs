namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 公共设置（CustConfig/CustSetCom.json）
    /// </summary>
    public class CustSetComModel
    {
        /// <summary>
        /// Rest服务IP
        /// </summary>
        public string RestIP { get; set; }

        /// <summary>
        /// Rest服务端口
        /// </summary>
        public string RestPort { get; set; }

        /// <summary>
        /// Rest服务是否启用
        /// </summary>
        public string RestIsRuning { get; set; }

        /// <summary>
        /// 是否关闭自动升级
        /// </summary>
        public string IsCloseUpgrade { get; set; }
    }
}
