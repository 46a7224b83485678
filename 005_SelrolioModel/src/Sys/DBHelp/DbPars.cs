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

        private int _size;

        /// <summary>
        /// 参数长度：未指定时，输出参数取最大长度（-1），输入参数由值的长度决定（0）
        /// </summary>
        public int Size
        {
            get { return _size != 0 || Direction == ParameterDirection.Input ? _size : -1; }
            set { _size = value; }
        }

        /// <summary>
        /// 参数方向
        /// </summary>
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }
}
