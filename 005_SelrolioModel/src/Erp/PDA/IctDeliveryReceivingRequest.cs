using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 配送收货单上传请求
    /// </summary>
    public class IctDeliveryReceivingRequest
    {
        public IctDeliveryReceivingMasterRequest master { get; set; }

        public List<IctDeliveryReceivingDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
