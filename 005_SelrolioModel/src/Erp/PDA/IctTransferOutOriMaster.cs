namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨出库原单主表 pda_pr_get_transfer_out_master
    /// </summary>
    public class IctTransferOutOriMaster
    {
    }
}
