using System.Collections.Generic;

namespace Selrolio.Model.Sys.DBHelp
{
    /// <summary>
    /// 分页参数
    /// </summary>
    public class PageInfoParam
    {
        /// <summary>
        /// 当前页（从0开始）
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortField { get; set; }

        /// <summary>
        /// 是否升序
        /// </summary>
        public bool SortDirection { get; set; }

        /// <summary>
        /// 多字段排序（字段，是否升序）
        /// </summary>
        public Dictionary<string, bool> SortInfo { get; set; }
    }
}
