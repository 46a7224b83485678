namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 特价信息
    /// </summary>
    public class MaPrGetSpecPriceResp
    {
    }
}
