namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 配送单明细 pda_pr_get_delivery_detail
    /// </summary>
    public class IctDeliveryDetail
    {
    }
}
