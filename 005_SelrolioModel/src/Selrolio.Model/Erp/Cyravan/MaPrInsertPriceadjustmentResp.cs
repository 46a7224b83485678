namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调价单返回信息
    /// </summary>
    public class MaPrInsertPriceadjustmentResp
    {
    }
}
