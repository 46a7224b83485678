namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取采购计划单信息请求
    /// </summary>
    public class GetPurchaseOrderPlanInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
