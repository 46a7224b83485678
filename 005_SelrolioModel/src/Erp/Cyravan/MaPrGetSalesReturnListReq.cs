namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取销售退货单列表请求
    /// </summary>
    public class MaPrGetSalesReturnListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string CustNo { get; set; }
        public string EndDate { get; set; }
        public string ItemId { get; set; }
        public string OperId { get; set; }
    }
}
