namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收货单原单明细 pda_pr_get_receiving_note_detail
    /// </summary>
    public class IctReceivingNoteDetailOri
    {
    }
}
