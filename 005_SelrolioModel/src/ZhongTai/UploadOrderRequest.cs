using System.Collections.Generic;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台上传订单请求
    /// </summary>
    public class UploadOrderRequest
    {
        public List<GoodsDetails> goodsDetails { get; set; }
        public int money { get; set; }
        public List<PayDetail> payLists { get; set; }
        public string storeCode { get; set; }
        public string thirdOrderId { get; set; }
        public string orderId { get; set; }
        public int? couponDeductionMoney { get; set; }
        public int payMoney { get; set; }
        public string couponIds { get; set; }
        public int discountDeductionMoney { get; set; }
        public int integration { get; set; }
        public int isCalcIntegration { get; set; }
        public string memberId { get; set; }
        public int redDeductionMoney { get; set; }
        public string platformType { get; set; }
        public string createTime { get; set; }
        public string clerkCode { get; set; }
    }
}
