using System.Collections.Generic;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台优惠券核销/预核销返回
    /// </summary>
    public class ConsumeCouponResponse
    {
        public List<ZTCoupon> coupon { get; set; }
        public List<GoodsDetails> goodsDetails { get; set; }
        public decimal goodsReduceAmount { get; set; }
        public decimal totalAmount { get; set; }
    }
}
