using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨入库单上传请求
    /// </summary>
    public class IctTransferInRequest
    {
        public IctTransferInMasterRequest master { get; set; }

        public List<IctTransferInDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
