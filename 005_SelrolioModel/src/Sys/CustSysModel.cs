namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 门店系统参数（CustConfig/CustSys.json）
    /// </summary>
    public class CustSysModel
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
        /// 是否压缩慢速双工
        /// </summary>
        public string CompressCyravanSlowDuplx { get; set; }

        /// <summary>
        /// 云端接口查询条数，等于0查询全部
        /// </summary>
        public int CloudApiQueryCount { get; set; }

        /// <summary>
        /// 中间件接口查询条数，等于0查询全部
        /// </summary>
        public int MiddlewareApiQueryCount { get; set; }
    }
}
