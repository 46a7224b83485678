using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存销售单（收款）请求
    /// </summary>
    public class MaPrInsertPosSaleReReq : BaseReq
    {
        public MaTSalessMasterReq SalesMaster { get; set; }
        public List<MaTSalessDetailReq> SalesDetail { get; set; }
        public List<MaTPayssDetailReq> SalesPayDetail { get; set; }
        public string XqOrderNo { get; set; }
        public string XqOrderType { get; set; }
    }
}
