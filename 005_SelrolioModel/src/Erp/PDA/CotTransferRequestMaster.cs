namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 要货单主表 pda_pr_get_transfer_request_master
    /// </summary>
    public class CotTransferRequestMaster : TransferRequestMasterResp
    {
    }
}
