namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存配送收货单返回信息
    /// </summary>
    public class MaPrInsertDeliveryReceivingResp
    {
        public string SheetNo { get; set; }
    }
}
