namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取单据摘要列表请求
    /// </summary>
    public class StockSheetBriefListReq : BaseReq
    {
        public string OrderType { get; set; }
        public string SheetType { get; set; }
    }
}
