namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 采购账款对账明细
    /// </summary>
    public class ma_t_check_supsheet_detail
    {
        public string ActuralPrice { get; set; }
        public string ActuralQty { get; set; }
        public string FlowId { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
        public string OriginalPrice { get; set; }
        public string OriginalQty { get; set; }
        public string OrigSaleAmount { get; set; }
        public string SaleAmount { get; set; }
        public string SheetNo { get; set; }
        public string UnitNo { get; set; }
    }
}
