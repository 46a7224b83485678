namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询会员消费明细返回信息(中台)
    /// </summary>
    public class MaPrGetVipPayDetailRespZT : MaPrGetVipPayDetailResp
    {
        public int? AvoidPayPwdMaxMoney { get; set; }
        public string CardNo { get; set; }
        public string CardSource { get; set; }
        public string CardType { get; set; }
        public string CardTypeName { get; set; }
        public string CzFlag { get; set; }
        public string Discount { get; set; }
        public string IsPwd { get; set; }
        public string PreferentialType { get; set; }
        public string userId { get; set; }
        public string VipBirthDate { get; set; }
        public string VipConsAmount { get; set; }
        public string VipIntegral { get; set; }
        public string VipMobile { get; set; }
        public string VipName { get; set; }
    }
}
