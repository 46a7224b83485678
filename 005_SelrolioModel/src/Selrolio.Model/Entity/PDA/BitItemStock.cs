namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 离线库存表 pda_pr_get_offLine_stock
    /// </summary>
    public class BitItemStock
    {
    }
}
