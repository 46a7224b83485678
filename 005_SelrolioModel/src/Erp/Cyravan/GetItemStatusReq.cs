namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品状态参数
    /// </summary>
    public class GetItemStatusReq : BaseReq
    {
        /// <summary>类型</summary>
        public string type { get; set; }
    }
}
