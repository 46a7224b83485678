namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 打印条码单明细信息
    /// </summary>
    public class MaTPrintCodeDetailReq
    {
        public string ActuralQty { get; set; }
        public string ItemId { get; set; }
        public string ItemSubno { get; set; }
        public string SalePrice { get; set; }
        public string SheetNo { get; set; }
    }
}
