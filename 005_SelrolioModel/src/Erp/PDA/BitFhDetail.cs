namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 发货单明细 pda_pr_ds_sheet_list
    /// </summary>
    public class BitFhDetail
    {
    }
}
