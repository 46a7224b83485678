/*
 * Sends one TransferRequestMaster with its detail lines, plus a token and a sig; the list starts
 * null.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    public class TransferRequestRequest
    {
        public string access_token { get; set; }

        public string sig { get; set; }

        public TransferRequestMaster master { get; set; }

        public List<TransferRequestDetail> detail { get; set; }
    }
}
