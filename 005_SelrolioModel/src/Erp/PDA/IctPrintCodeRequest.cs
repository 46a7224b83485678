using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 标签打印单上传请求
    /// </summary>
    public class IctPrintCodeRequest
    {
        public IctPrintCodeMasterRequest master { get; set; }

        public List<IctPrintCodeDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
