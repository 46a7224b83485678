namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取调出单列表请求
    /// </summary>
    public class MaPrGetTransferoutListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchId { get; set; }
        public string BranchIdDb { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string SheetType { get; set; }
    }
}
