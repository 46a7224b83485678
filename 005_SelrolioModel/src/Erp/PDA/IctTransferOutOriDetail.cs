namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨出库原单明细 pda_pr_get_transfer_out_detail
    /// </summary>
    public class IctTransferOutOriDetail
    {
    }
}
