namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售退货单列表
    /// </summary>
    public class MaPrGetSalesReturnListResp
    {
    }
}
