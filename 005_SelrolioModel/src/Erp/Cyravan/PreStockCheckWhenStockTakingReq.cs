namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 开单货位盘点请求
    /// </summary>
    public class PreStockCheckWhenStockTakingReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string ItemDeptno { get; set; }
        public string OperId { get; set; }
        public string PCSheetNo { get; set; }
        public string ReCheck { get; set; }
        public string SheetNo { get; set; }
    }
}
