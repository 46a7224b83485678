namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发订单原单明细 pda_pr_get_sales_order_detail
    /// </summary>
    public class CotSalesOrderOriDetail
    {
    }
}
