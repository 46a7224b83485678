namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 新增或修改商品请求
    /// </summary>
    public class InsertOrUpdateItemInfoReq : BaseReq
    {
        public string AddType { get; set; }
        public string CgSpec { get; set; }
        public string FreshFlag { get; set; }
        public decimal InPrice { get; set; }
        public string IntegralFlag { get; set; }
        public string IntegralScore { get; set; }
        public string ItemBrand { get; set; }
        public string ItemClsNo { get; set; }
        public string ItemDptNo { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string ItemSize { get; set; }
        public string ItemSubNo { get; set; }
        public string ItemSubNos { get; set; }
        public string Memo { get; set; }
        public string OperId { get; set; }
        public string OutDays { get; set; }
        public string PfFactor { get; set; }
        public decimal PfPrice { get; set; }
        public string ProductArea { get; set; }
        public decimal PsPrice { get; set; }
        public string PsSpec { get; set; }
        public string PyStr { get; set; }
        public decimal SalePrice { get; set; }
        public string Status { get; set; }
        public string SupId { get; set; }
        public string UnitNo { get; set; }
        public string UnitNum { get; set; }
        public string ValidDays { get; set; }
        public decimal VipPrice { get; set; }
        public decimal VipPrice1 { get; set; }
        public decimal VipPrice2 { get; set; }
    }
}
