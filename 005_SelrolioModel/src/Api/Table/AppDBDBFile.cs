using System;

namespace Selrolio.Model.Api.Table
{
    /// <summary>
    /// 数据库更新表
    /// </summary>
    public class appdbdbfile
    {
        #region Model
        /// <summary>
        /// 编号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 版本名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public DateTime UploadTime { get; set; }
        /// <summary>
        /// MD5验证文件
        /// </summary>
        public string FileMd5 { get; set; }
        /// <summary>
        /// 客户端类型（0-Mobile，1-QQMobile）
        /// </summary>
        public int ClientType { get; set; }
        /// <summary>
        /// 下载链接
        /// </summary>
        public string DownloadUrl { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; } 
        #endregion Model
    }
}
