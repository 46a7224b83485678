namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 修改商品单位请求
    /// </summary>
    public class UpdateItemUnitReq : BaseReq
    {
        public decimal InPrice { get; set; }
        public string ItemName { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
        public string OldItemSubno { get; set; }
        public string OldUnitNo { get; set; }
        public decimal PfPrice { get; set; }
        public decimal SalePrice { get; set; }
        public string UnitFactor { get; set; }
        public string UnitNo { get; set; }
        public decimal VipPrice { get; set; }
        public decimal VipPrice2 { get; set; }
        public decimal VipPrice3 { get; set; }
    }
}
