using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 整单退货依赖订单信息响应实体
    /// </summary>
    public class WPTPartRefundOrderResp:GetMainOrderMasterResp
    {
        /// <summary>
        /// custid
        /// </summary>
        public string CustId { get; set; }
        /// <summary>
        /// unionid
        /// </summary>
        public string UnionId { get; set; }
        /// <summary>
        /// 子订单
        /// </summary>
        public List<GetMainOrderDetailResp> DetailList { get; set; }
        /// <summary>
        /// 付款流水
        /// </summary>
        public List<GetPayflowPreResp> PayList { get; set; }
        /// <summary>
        /// 订单退货详情数据
        /// </summary>
        public List<GetMainOrderDetailResp> RefundDetailList { get; set; }
    }
}
