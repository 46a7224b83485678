namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 预盘点明细(写入列)
    /// </summary>
    public class PreStockCheckDetail_Base
    {
    }
}
