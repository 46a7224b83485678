namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜订货-物流单明细
    /// </summary>
    public class GetFreashPrBillPrDetailResp
    {
    }
}
