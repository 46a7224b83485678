namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 收货退货单明细信息
    /// </summary>
    public class MaPrInsertReceivingReturnDetailReq
    {
        public string ActuralPrice { get; set; }
        public string ActuralQty { get; set; }
        public string FlowId { get; set; }
        public string ItemId { get; set; }
        public string ItemSubno { get; set; }
        public string Memo { get; set; }
        public string OldFlowId { get; set; }
        public string OriginalPrice { get; set; }
        public string OriginalQty { get; set; }
        public string ProductDate { get; set; }
        public string SalePrice { get; set; }
        public string SheetNo { get; set; }
        public string SubAmt { get; set; }
        public string UnitFactor { get; set; }
        public string UnitNo { get; set; }
    }
}
