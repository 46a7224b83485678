namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品库存报表
    /// </summary>
    public class MaPrReportItemstockResp
    {
    }
}
