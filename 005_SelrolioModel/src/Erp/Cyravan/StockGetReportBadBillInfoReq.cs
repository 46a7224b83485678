namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取报损单信息请求
    /// </summary>
    public class StockGetReportBadBillInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
