namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 修改微平台订单状态请求
    /// </summary>
    public class UpdateWPTOrderStatusReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string CashNo { get; set; }
        public string CustId { get; set; }
        public WPTPartRefundOrderResp extInfo { get; set; }
        public string Flag { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string Status { get; set; }
    }
}
