namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单列表(原始单)
    /// </summary>
    public class MaPrGetSalesOriListResp
    {
    }
}
