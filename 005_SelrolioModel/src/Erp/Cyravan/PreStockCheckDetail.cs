namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 预盘点明细
    /// </summary>
    public class PreStockCheckDetail
    {
    }
}
