namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门店商品库存报表
    /// </summary>
    public class MaPrReportItemstockBranchResp
    {
        public string ItemId { get; set; }

        public string Barcode { get; set; }

        public string BranchId { get; set; }

        public string BranchName { get; set; }

        public string StockQty { get; set; }
    }
}
