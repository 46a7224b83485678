namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品陈列单明细信息
    /// </summary>
    public class MaTItemFacingDetailReq
    {
        public string BalanceQty { get; set; }
        public string Deep { get; set; }
        public string Facing { get; set; }
        public string FlowId { get; set; }
        public string ItemId { get; set; }
        public string ItemSubNo { get; set; }
        public string LayerNo { get; set; }
        public string MaxStockQty { get; set; }
        public string MinStockQty { get; set; }
        public string ReturnQty { get; set; }
        public string SheetNo { get; set; }
        public string StockQty { get; set; }
        public string SysStockQty { get; set; }
    }
}
