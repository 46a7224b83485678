namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台预核销购物车商品
    /// </summary>
    public class GoodsItemRequest
    {
    }
}
