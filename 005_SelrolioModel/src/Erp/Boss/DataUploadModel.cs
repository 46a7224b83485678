using System;

namespace Selrolio.Model.Erp.Boss
{
    /// <summary>
    /// 中间库传过来的参数
    /// </summary>
    public class DataUploadModel
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 记录数
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public string TimeStamp { get; set; }
        /// <summary>
        /// 记录时间起
        /// </summary>
        public string TimeBegin { get; set; }
        /// <summary>
        /// 记录时间末
        /// </summary>
        public string TimeEnd { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }
}
