namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 采购订单主表 pda_pr_get_purchase_order_master
    /// </summary>
    public class CotPurchaseOrderMaster
    {
    }
}
