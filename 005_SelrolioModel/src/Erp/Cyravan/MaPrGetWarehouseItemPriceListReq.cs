namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取仓库商品价格列表请求
    /// </summary>
    public class MaPrGetWarehouseItemPriceListReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string BranchNod { get; set; }
        public string IsNewApp { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
        public int QueryCount { get; set; }
        public string RowVersion { get; set; }
    }
}
