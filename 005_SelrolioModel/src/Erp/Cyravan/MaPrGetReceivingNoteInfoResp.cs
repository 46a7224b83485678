namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 收货单信息
    /// </summary>
    public class MaPrGetReceivingNoteInfoResp : MaTReceivingNoteDetailReq
    {
    }
}
