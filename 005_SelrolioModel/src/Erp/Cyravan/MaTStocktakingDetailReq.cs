namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 盘点单明细信息
    /// </summary>
    public class MaTStocktakingDetailReq
    {
        public string ActuralPrice { get; set; }
        public string ActuralQty { get; set; }
        public string FlowId { get; set; }
        public string ItemId { get; set; }
        public string SheetNo { get; set; }
        public string SubAmt { get; set; }
        public string UnitFactor { get; set; }
        public string UnitNo { get; set; }
    }
}
