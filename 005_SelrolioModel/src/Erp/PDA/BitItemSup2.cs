namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商（分页下载） pda_pr_get_item_sup_app
    /// </summary>
    public class BitItemSup2 : BitItemSup
    {
    }
}
