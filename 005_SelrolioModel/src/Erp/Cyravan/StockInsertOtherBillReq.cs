using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存其他出入库单请求
    /// </summary>
    public class StockInsertOtherBillReq : BaseReq
    {
        public List<MaTSalesTicketDetail> Detail { get; set; }
        public MaTSalesTicketMaster Master { get; set; }
    }
}
