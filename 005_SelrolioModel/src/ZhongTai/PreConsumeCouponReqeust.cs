using System.Collections.Generic;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台预消费优惠券请求
    /// </summary>
    public class PreConsumeCouponReqeust
    {
        public string userId { get; set; }
        public List<GoodsItemRequest> goodsItems { get; set; }
        public string branchNo { get; set; }
        public string cashierNo { get; set; }
    }
}
