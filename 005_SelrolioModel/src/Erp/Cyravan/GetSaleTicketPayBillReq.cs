namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取销售单收款列表请求
    /// </summary>
    public class GetSaleTicketPayBillReq : BaseReq
    {
        public string CustNo { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
        public string StartDate { get; set; }
    }
}
