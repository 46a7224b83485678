namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商表 pda_pr_get_item_sup
    /// </summary>
    public class BitItemSup
    {
    }
}
