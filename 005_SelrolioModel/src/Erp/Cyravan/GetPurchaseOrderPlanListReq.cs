namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取采购计划单列表请求
    /// </summary>
    public class GetPurchaseOrderPlanListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string CustNo { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
    }
}
