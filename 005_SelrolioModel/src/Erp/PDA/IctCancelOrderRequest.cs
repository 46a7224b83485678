/*
 * Bundles a return order for sending: one header, a list of detail lines, an access token and a
 * signature; the list stays null until assigned, so code reading it must handle null.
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
    /// 退货请求实体
    /// </summary>
    public class IctCancelOrderRequest
    {

        //具体实例
        public IctCancelOrderMasterRequest master { get; set; }//退货请求主表

        public List<IctCancelOrderDetailRequest> detail { get; set; }//退货请求明细列表

        public string access_token { get; set; }//身份认证码
        public string sig { get; set; }//数据签名
    }
}
