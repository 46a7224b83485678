namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 预盘点主表信息
    /// </summary>
    public class PreStockCheckMaster
    {
        public string BranchId { get; set; }
        public string ItemDptNo { get; set; }
        public string Memo { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string ShelfNo { get; set; }
        public string UpFlag { get; set; }
    }
}
