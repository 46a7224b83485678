using System.Collections.Generic;

namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 退货单信息
    /// </summary>
    public class RefundGoodsDTO
    {
        public List<RefundGoodsResponse> RefundGoodsLst { get; set; }
        public string RetAmt { get; set; }
        public string TradeNo { get; set; }
        public string SourceNo { get; set; }
    }
}
