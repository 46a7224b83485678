namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品门店价格（分页下载） pda_pr_get_warehouse_item_price_app
    /// </summary>
    public class BitItemPrice2 : BitItemPrice
    {
    }
}
