using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门票单主表信息(含明细与支付)
    /// </summary>
    public class MaTSalesTicketMasterExt : MaTSalesTicketMaster
    {
        public List<MaTSalesTicketDetail> Details { get; set; }
        public MaTSalesTicketPay Pays { get; set; }
        public int UsedType { get; set; }
    }
}
