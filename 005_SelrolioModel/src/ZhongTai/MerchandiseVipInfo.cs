namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员促销信息
    /// </summary>
    public class MerchandiseVipInfo
    {
        public string CardType { get; set; }
        public string VipCardTypeId { get; set; }
        public string YhFlag { get; set; }
        public string SaleWay { get; set; }
        public decimal VipDiscount { get; set; }
        public string userId { get; set; }
        public decimal VipPrice { get; set; }
    }
}
