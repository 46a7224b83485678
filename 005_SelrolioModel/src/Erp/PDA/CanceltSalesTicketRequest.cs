/*
 * Bundles a return ticket for sending: one header, a list of detail lines, an access token and a
 * signature. The list is null until assigned.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 退货单
    /// </summary>
    public class CanceltSalesTicketRequest
    {

        public CanceltSalesTicketMasterRequest master { get; set; }
        public List<CanceltSalesTicketDetailRequest> detail { get; set; }
        public string access_token { get; set; }//身份认证码
        public string sig { get; set; }//数据签名


    }
}
