using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收货单上传请求
    /// </summary>
    public class IctReceivingNoteRequest
    {
        public IctReceivingNoteMasterRequest master { get; set; }

        public List<IctReceivingNoteDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
