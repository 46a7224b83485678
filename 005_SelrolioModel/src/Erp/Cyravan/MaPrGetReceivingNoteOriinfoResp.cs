namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 收货单原始单信息
    /// </summary>
    public class MaPrGetReceivingNoteOriinfoResp
    {
    }
}
