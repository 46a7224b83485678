using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存门票单请求
    /// </summary>
    public class MaPrInsertTicketReq : BaseReq
    {
        public List<MaTSalesTicketDetail> Detail { get; set; }
        public MaTSalesTicketMaster Master { get; set; }
    }
}
