namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 购物袋商品信息
    /// </summary>
    public class bagsiteminfo
    {
        public string BranchNo { get; set; }
        public int CustId { get; set; }
        public string ItemName { get; set; }
        public string ItemNo { get; set; }
        public string ItemSize { get; set; }
        public string ItemSubNo { get; set; }
        public decimal Price { get; set; }
        public string UnitNo { get; set; }
    }
}
