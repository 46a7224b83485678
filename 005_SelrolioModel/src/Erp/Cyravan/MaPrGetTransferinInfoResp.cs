namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调入单信息
    /// </summary>
    public class MaPrGetTransferinInfoResp : MaTTransferInDetailReq
    {
    }
}
