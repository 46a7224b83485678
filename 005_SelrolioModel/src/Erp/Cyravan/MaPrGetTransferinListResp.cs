namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调入单列表
    /// </summary>
    public class MaPrGetTransferinListResp : MaTTransferInMasterReq
    {
    }
}
