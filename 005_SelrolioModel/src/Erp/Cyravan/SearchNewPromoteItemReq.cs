namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询新品促销商品请求
    /// </summary>
    public class SearchNewPromoteItemReq
    {
        public string BranchNo { get; set; }
        public string erpCustomerId { get; set; }
        public string NewPromote { get; set; }
        public int page { get; set; }
        public int size { get; set; }
        public string yBranchId { get; set; }
    }
}
