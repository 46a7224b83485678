namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 组合、称重、打包新的请求参数类
    /// </summary>
    public class CombinationReq4: CombinationReq
    {
        /// <summary>
        /// 余量
        /// </summary>
        public decimal remaincount { get; set; }
    }
}
