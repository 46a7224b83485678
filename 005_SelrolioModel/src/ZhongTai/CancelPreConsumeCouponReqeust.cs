using System.Collections.Generic;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台取消预消费优惠券请求
    /// </summary>
    public class CancelPreConsumeCouponReqeust
    {
        public string thirdOrderId { get; set; }
        public string userId { get; set; }
        public List<ZTCoupon> coupons { get; set; }
        public string branchNo { get; set; }
        public string cashierNo { get; set; }
    }
}
