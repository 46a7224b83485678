namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 配送单主表 pda_pr_get_delivery_master
    /// </summary>
    public class IctDeliveryMaster
    {
    }
}
