using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 零售销售单上传第一次请求（存临时表）
    /// </summary>
    public class PosTSalessFirstRequest
    {
        public PosTSalessMasterBakRequest salesmaster { get; set; }

        public List<PosTSalessDetailRequest> salesdetail { get; set; }

        public List<PosTPayssDetailRequest> salespaydetail { get; set; }

        public string xq_orderno { get; set; }

        public string xq_ordertype { get; set; }
    }
}
