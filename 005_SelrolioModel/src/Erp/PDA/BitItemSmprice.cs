namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发等级价表 pda_pr_get_item_smprice
    /// </summary>
    public class BitItemSmprice
    {
    }
}
