namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜订货-采购计划商品扩展信息
    /// </summary>
    public class GetFreashPrBillPurchaseBillResp2
    {
        public string ItemId { get; set; }
    }
}
