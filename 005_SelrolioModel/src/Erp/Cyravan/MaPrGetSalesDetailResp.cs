namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单明细
    /// </summary>
    public class MaPrGetSalesDetailResp
    {
    }
}
