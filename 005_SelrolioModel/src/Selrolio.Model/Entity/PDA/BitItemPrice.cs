namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品门店价格表 pda_pr_get_warehouse_item_price
    /// </summary>
    public class BitItemPrice
    {
    }
}
