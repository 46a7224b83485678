namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取展示柜台参数
    /// </summary>
    public class GetItemSubnoListReq : BaseReq
    {
        /// <summary>商品编号</summary>
        public string ItemNo { get; set; }
    }
}
