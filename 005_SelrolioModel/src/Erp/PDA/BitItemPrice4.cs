namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品会员价
    /// </summary>
    public class BitItemPrice4
    {
        public decimal vip_price1 { get; set; }

        public decimal vip_price2 { get; set; }

        public decimal vip_price3 { get; set; }
    }
}
