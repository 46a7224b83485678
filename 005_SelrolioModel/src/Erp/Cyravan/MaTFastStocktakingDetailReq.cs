namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 快速盘点单明细信息
    /// </summary>
    public class MaTFastStocktakingDetailReq
    {
        public string ActuralPrice { get; set; }
        public string ActuralQty { get; set; }
        public string FlowId { get; set; }
        public string ItemId { get; set; }
        public string ItemSubno { get; set; }
        public string SalePrice { get; set; }
        public string SheetNo { get; set; }
        public string UnitFactor { get; set; }
        public string UnitNo { get; set; }
    }
}
