using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售单上传请求
    /// </summary>
    public class SmtSalesTicketRequest
    {
        public SmtSalesTicketMasterRequest master { get; set; }

        public List<SmtSalesTicketDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
