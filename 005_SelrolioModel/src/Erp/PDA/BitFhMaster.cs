namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 发货单主表 pda_pr_ds_sheet_item
    /// </summary>
    public class BitFhMaster
    {
    }
}
