namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品信息表 pda_pr_get_item_info
    /// </summary>
    public class BitItemInfo
    {
    }
}
