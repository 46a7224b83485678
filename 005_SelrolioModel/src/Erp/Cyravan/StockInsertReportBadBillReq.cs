using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存报损单请求
    /// </summary>
    public class StockInsertReportBadBillReq : BaseReq
    {
        public List<MaTSalesTicketDetail> Detail { get; set; }
        public MaTSalesTicketMaster Master { get; set; }
    }
}
