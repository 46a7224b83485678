namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调出单信息
    /// </summary>
    public class MaPrGetTransferoutInfoResp : MaTTransferOutDetailReq
    {
    }
}
