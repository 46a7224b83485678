namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品陈列单主表信息
    /// </summary>
    public class MaTItemFacingMasterReq
    {
        public string BranchId { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string UpFlag { get; set; }
    }
}
