using System.Collections.Generic;

namespace Selrolio.Model.Sys
{
    /// <summary>
    /// ERP数据表备份还原设置（ErpDBTableBakSet.json）
    /// </summary>
    public class ErpDBTableBakAndRestoreModel
    {
        /// <summary>
        /// 产品编码，格式 ,1,2,
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public List<string> Tables { get; set; }
    }
}
