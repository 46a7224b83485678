namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 要货申请单明细 pda_pr_get_transfer_request_detail
    /// </summary>
    public class BegGoodsFormDetail : CotTransferRequestDetail
    {
    }
}
