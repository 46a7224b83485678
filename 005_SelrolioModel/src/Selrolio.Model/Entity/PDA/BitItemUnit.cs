namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品单位表 pda_pr_get_item_unit
    /// </summary>
    public class BitItemUnit
    {
    }
}
