namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调价单明细信息
    /// </summary>
    public class MaTPriceadjustmentDetailReq
    {
        public string FlowId { get; set; }
        public string ItemId { get; set; }
        public string ItemSubno { get; set; }
        public string NewDeliveryPrice { get; set; }
        public string NewPurchasePrice { get; set; }
        public string NewRetailPrice { get; set; }
        public string NewSalesPrice { get; set; }
        public string NewVipPrice { get; set; }
        public string NewVipPrice2 { get; set; }
        public string NewVipPrice3 { get; set; }
        public string OldDeliveryPrice { get; set; }
        public string OldPurchasePrice { get; set; }
        public string OldRetailPrice { get; set; }
        public string OldSalesPrice { get; set; }
        public string OldVipPrice { get; set; }
        public string OldVipPrice2 { get; set; }
        public string OldVipPrice3 { get; set; }
        public string SheetNo { get; set; }
        public string UnitFactor { get; set; }
        public string UnitNo { get; set; }
    }
}
