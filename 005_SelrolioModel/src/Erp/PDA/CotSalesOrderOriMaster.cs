namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发订单原单主表 pda_pr_get_sales_order_master
    /// </summary>
    public class CotSalesOrderOriMaster
    {
    }
}
