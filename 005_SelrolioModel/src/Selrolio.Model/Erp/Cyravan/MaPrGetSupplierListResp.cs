namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public class MaPrGetSupplierListResp
    {
    }
}
