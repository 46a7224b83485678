namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台优惠券
    /// </summary>
    public class ZTCoupon
    {
        public int couponId { get; set; }
    }
}
