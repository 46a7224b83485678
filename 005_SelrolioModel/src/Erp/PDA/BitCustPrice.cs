namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 客户商品价格对应表 pda_pr_get_cust_price
    /// </summary>
    public class BitCustPrice
    {
    }
}
