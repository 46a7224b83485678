namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品品牌请求
    /// </summary>
    public class GetItemBrandReq : BaseReq
    {
    }
}
