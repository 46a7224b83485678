using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存领用单请求
    /// </summary>
    public class StockInsertUseBillReq : BaseReq
    {
        public List<MaTSalesTicketDetail> Detail { get; set; }
        public MaTSalesTicketMaster Master { get; set; }
    }
}
