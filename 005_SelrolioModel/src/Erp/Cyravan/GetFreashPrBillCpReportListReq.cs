namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取周期报表列表参数
    /// </summary>
    public class GetFreashPrBillCpReportListReq : BaseReq
    {
    }
}
