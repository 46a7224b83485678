using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存要货单请求
    /// </summary>
    public class MaPrInsertRequestReq : BaseReq
    {
        public List<MaTRequestDetailReq> Detail { get; set; }
        public MaTRequestMasterReq Master { get; set; }
    }
}
