namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存采购计划单返回信息
    /// </summary>
    public class InsertPurchaseOrderPlanResp
    {
        public string SheetNo { get; set; }
    }
}
