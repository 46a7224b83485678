namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品特价报表
    /// </summary>
    public class MaPrReportItemspecResp
    {
    }
}
