namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 贷款数据设置（LoanSet.json）
    /// </summary>
    public class LoanSetModel
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 文件前缀
        /// </summary>
        public string FilePrefix { get; set; }

        /// <summary>
        /// 存储过程名称
        /// </summary>
        public string ProcedureName { get; set; }

        /// <summary>
        /// 是否按月拆分
        /// </summary>
        public bool NeedSeparate { get; set; }
    }
}
