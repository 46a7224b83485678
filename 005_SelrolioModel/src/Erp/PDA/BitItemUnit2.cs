namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品单位（分页下载） pda_pr_get_item_unit_app
    /// </summary>
    public class BitItemUnit2 : BitItemUnit
    {
    }
}
