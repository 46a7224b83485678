namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 采购计划单转采购订单请求
    /// </summary>
    public class InsertPurchaseOrderPlanTransferReq : BaseReq
    {
        public string SheetNo { get; set; }
        public string OperId { get; set; }
    }
}
