namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收货单原单主表 pda_pr_get_receiving_note_master
    /// </summary>
    public class IctReceivingNoteMasterOri
    {
    }
}
