namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存采购订单请求
    /// </summary>
    public class MaPrInsertPurchaseOrderReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
