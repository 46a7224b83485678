using System.ComponentModel;
namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 中间件错误枚举
    /// </summary>
    public enum KmWCFError
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        [Description("OK")]
        Success = 1000,
        /// <summary>
        /// 连服务不通
        /// </summary>
        [Description("连接失败，请确认云店助手已开启！")]
        Offine = 1001,
        /// <summary>
        /// 未知指令
        /// </summary>
        [Description("未知命令")]
        UnknowCommand = 1009,


        /// <summary>
        /// 网络异常
        /// </summary>
        [Description("网络异常")]
        NetworkError = 2001,
        /// <summary>
        /// 服务端代码异常
        /// </summary>
        [Description("服务端代码异常")]
        ServerExcetion = 2002,
        /// <summary>
        /// 服务端调用API代码异常
        /// </summary>
        [Description("web api代码异常")]
        WebApiExcetion = 2003,
        /// <summary>
        /// 助手端代码异常
        /// </summary>
        [Description("助手代码异常")]
        ClientExcetion = 2004,
        /// <summary>
        /// 命令枚举不存在
        /// </summary>
        [Description("命令枚举不存在")]
        NotExistsCommand = 2005,
        /// <summary>
        /// 参数错误
        /// </summary>
        [Description("参数错误")]
        ParamErr = 3001,
        /// <summary>
        /// ERP处理错误
        /// </summary>
        [Description("ERP处理错误")]
        ErpErr = 3002,
        /// <summary>
        /// 业务错误
        /// </summary>
        [Description("业务错误")]
        BusinessErr = 3003
    }
}
