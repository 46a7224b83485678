namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 采购订单明细 pda_pr_get_purchase_order_detail
    /// </summary>
    public class CotPurchaseOrderDetail
    {
    }
}
