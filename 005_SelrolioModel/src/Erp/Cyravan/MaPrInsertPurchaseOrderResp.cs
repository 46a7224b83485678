namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存采购订单返回信息
    /// </summary>
    public class MaPrInsertPurchaseOrderResp
    {
        public string SheetNo { get; set; }
    }
}
