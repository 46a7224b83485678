/*
 * Bundles one order header with its detail lines and the access token and sig that go with the
 * call; detail starts null.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    public class SmtSalesWholeSalesOrderTicketRequest
    {
        public List<SmtSalesTicketWholeSalesOrderDetailRequest> detail { get; set; }

        public SmtSalesTicketWholeSalesOrderMasterRequest master { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
