namespace Selrolio.Model.Api
{
    /// <summary>
    /// 返回的实体
    /// </summary>
    public class DBPathModel
    {
        /// <summary>
        /// 数据库连接路径
        /// </summary>
        public string DBPath { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 企业（唯一）
        /// </summary>
        public string CustId { get; set; }
    }
}
