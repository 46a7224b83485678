namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品大类请求
    /// </summary>
    public class ItemClsReq : BaseReq
    {
    }
}
