using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存收货单请求
    /// </summary>
    public class MaPrInsertReceivingNoteReq : BaseReq
    {
        public List<MaTReceivingNoteDetailReq> Detail { get; set; }
        public MaTReceivingNoteMasterReq Master { get; set; }
    }
}
