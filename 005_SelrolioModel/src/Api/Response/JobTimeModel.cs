namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 返回实时任务实体
    /// </summary>
    public class JobTimeModel
    {
        /// <summary>
        /// 企业
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 置顶的任务ID
        /// </summary>
        public int JobId { get; set; }

        /// <summary>
        /// 下载间隔
        /// </summary>
        public string Interval { get; set; }

        /// <summary>
        /// 任意类型
        /// </summary>
        public string JobType { get; set; }

    }
}
