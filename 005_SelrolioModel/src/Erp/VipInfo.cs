namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销会员信息
    /// </summary>
    public class VipInfo
    {
        public int card_id { get; set; }
        public string card_no { get; set; }
        public string card_id_ZT { get; set; }
        public string card_type_no_ZT { get; set; }
        public int card_type { get; set; }
        public string yh_flag { get; set; }
        public string sale_way { get; set; }
        public decimal vip_discount { get; set; }
        public decimal vip_integral { get; set; }
    }
}
