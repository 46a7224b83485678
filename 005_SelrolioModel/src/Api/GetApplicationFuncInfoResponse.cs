using Selrolio.Model.Sys;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 功能权限信息实体
    /// </summary>
    public class GetApplicationFuncInfoResponse
    {
        /// <summary>
        /// 应用类型
        /// </summary>
        public EnumFuncType FuncType { get; set; }
        /// <summary>
        /// 应用状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 应用名称
        /// </summary>
        public string AppName { get; set; }
    }
}
