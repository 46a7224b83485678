namespace Selrolio.Model.Sys.DBHelp
{
    /// <summary>
    /// 数据库连接类型
    /// </summary>
    public enum DBDataSourceType
    {
        /// <summary>
        /// MySQL数据库
        /// </summary>
        MySql = 0,
        /// <summary>
        /// SQLServer数据库
        /// </summary>
        MsSql = 1,
        /// <summary>
        /// ORACLE数据库
        /// </summary>
        Oracle = 2
    }
}
