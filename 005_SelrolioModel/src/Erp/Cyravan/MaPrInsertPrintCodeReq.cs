using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存打印条码单请求
    /// </summary>
    public class MaPrInsertPrintCodeReq : BaseReq
    {
        public List<MaTPrintCodeDetailReq> Detail { get; set; }
        public MaTPrintCodeMasterReq Master { get; set; }
    }
}
