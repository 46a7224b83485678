namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 组合、称重、打包新的请求参数类
    /// </summary>
    public class CombinationFreshReq: CombinationReq
    {
        /// <summary>
        /// 单个商品商品编码
        /// </summary>
        public string realItemsubno { get; set; }

        /// <summary>
        /// 单个商品销售数量
        /// </summary>
        public decimal realcount { get; set; }

        /// <summary>
        /// 是否重新查询指定码后下单
        /// </summary>
        public bool isfresh { get; set; }

    }
}
