namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取购物袋商品信息请求
    /// </summary>
    public class KMCommunityTBagsiteminfoRequest
    {
    }
}
