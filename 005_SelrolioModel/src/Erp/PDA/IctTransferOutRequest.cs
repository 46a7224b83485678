using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨出库单上传请求
    /// </summary>
    public class IctTransferOutRequest
    {
        public IctTransferOutMasterRequest master { get; set; }

        public List<IctTransferOutDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
