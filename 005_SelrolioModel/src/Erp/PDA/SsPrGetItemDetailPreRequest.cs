/*
 * Pairs a sales master with its detail lines; both start null.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetItemDetailPreRequest
    {
        public  PosTSalessMasterRequest master { get; set; }

        public List<PosTSalessDetailRequest> detail { get; set; }
    }
}
