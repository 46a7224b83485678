namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售订单列表(原始单)
    /// </summary>
    public class MaPrGetSalesOrderOriListResp
    {
    }
}
