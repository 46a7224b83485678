namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取销售订单列表请求
    /// </summary>
    public class MaPrGetSalesOrderListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string CustNo { get; set; }
        public string EndDate { get; set; }
        public string ItemId { get; set; }
        public string OperId { get; set; }
    }
}
