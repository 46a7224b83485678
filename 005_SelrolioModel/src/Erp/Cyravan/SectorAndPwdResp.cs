namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 租户-操作人员-密码-归属门店响应实体
    /// </summary>
    public class SectorAndPwdResp
    {
        /// <summary>
        /// 操作人员密码
        /// </summary>
        public string ClientPass { get; set; }
        /// <summary>
        /// 操作人员归属门店
        /// </summary>
        public string SectorCode { get; set; }
    }
}
