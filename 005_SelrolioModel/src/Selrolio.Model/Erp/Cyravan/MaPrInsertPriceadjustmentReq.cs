namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调价单请求
    /// </summary>
    public class MaPrInsertPriceadjustmentReq : BaseReq
    {
    }
}
