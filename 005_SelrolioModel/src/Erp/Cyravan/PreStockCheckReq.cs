namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 预盘点查询请求
    /// </summary>
    public class PreStockCheckReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchNo { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string ShelfNo { get; set; }
    }
}
