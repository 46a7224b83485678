using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 零售销售单上传请求（单头、单身、支付明细）
    /// </summary>
    public class PosTSalessRequest
    {
        public PosTSalessMasterRequest salesmaster { get; set; }

        public List<PosTSalessDetailRequest> salesdetail { get; set; }

        public List<PosTPayssDetailRequest> salespaydetail { get; set; }

        public string PayFlag { get; set; }

        public string xq_orderno { get; set; }

        public string xq_ordertype { get; set; }

        public string access_token { get; set; }
    }
}
