namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 程序运行方式
    /// </summary>
    public static class ApplicationRunType
    {
        /// <summary>
        /// 是否以服务方式运行
        /// </summary>
        public static bool isServiceRun { get; set; }
    }
}
