namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 新增会员请求
    /// </summary>
    public class InsertVipInfoReq : BaseReq
    {
        public string CardId { get; set; }
        public string CardType { get; set; }
        public string CashNo { get; set; }
        public string CurBranchId { get; set; }
        public string Memo { get; set; }
        public string MobilePhone { get; set; }
        public string OperId { get; set; }
        public string VipBirthDate { get; set; }
        public string VipName { get; set; }
        public string VipSex { get; set; }
    }
}
