namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取微平台订单详情请求
    /// </summary>
    public class GetOrderDetailForAppReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string CustId { get; set; }
        public string SheetNo { get; set; }
    }
}
