namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门店商品库存报表
    /// </summary>
    public class MaPrReportItemstockBranchResp
    {
    }
}
