using System.Data;

namespace Selrolio.Model.Sys.DBHelp
{
    /// <summary>
    /// 数据库命令参数
    /// </summary>
    public class DbPars
    {
        /// <summary>
        /// 参数名
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 参数类型
        /// </summary>
        public SqlDbType SqlDbType { get; set; } = SqlDbType.VarChar;

        /// <summary>
        /// 参数长度
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 参数方向
        /// </summary>
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }
}
