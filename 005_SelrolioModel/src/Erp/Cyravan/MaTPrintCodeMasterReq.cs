namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 打印条码单主表信息
    /// </summary>
    public class MaTPrintCodeMasterReq
    {
        public string BranchId { get; set; }
        public string Memo { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
    }
}
