namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存配送退货收货单返回信息
    /// </summary>
    public class MaPrInsertDeliveryReturnReceivingResp
    {
        public string SheetNo { get; set; }
    }
}
