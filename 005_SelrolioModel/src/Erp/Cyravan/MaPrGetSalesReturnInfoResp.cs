namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售退货单头
    /// </summary>
    public class MaPrGetSalesReturnInfoResp
    {
    }
}
