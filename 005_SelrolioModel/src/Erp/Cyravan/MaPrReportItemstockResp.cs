namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品库存报表
    /// </summary>
    public class MaPrReportItemstockResp
    {
        public string ItemId { get; set; }

        public string BranchId { get; set; }

        public string Barcode { get; set; }

        public string Name { get; set; }

        public string ItemClsId { get; set; }

        public string ItemBrand { get; set; }

        public string ItemSize { get; set; }

        public string UnitNo { get; set; }

        public string SupNo { get; set; }

        public string StockQty { get; set; }
    }
}
