namespace Selrolio.Lib.Consts
{
    /// <summary>
    /// 促销单据类型
    /// </summary>
    public static class userType
    {
        /// <summary>
        /// 单品促销
        /// </summary>
        public const string FA = "FA";
    }
}
