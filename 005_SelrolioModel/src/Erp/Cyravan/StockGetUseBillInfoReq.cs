namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取领用单信息请求
    /// </summary>
    public class StockGetUseBillInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
