namespace Selrolio.Model.Sys.Config
{
    /// <summary>
    /// 中间件配置的渠道
    /// </summary>
    public class SysChannelResp
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public string IsEnable { get; set; }
    }
}
