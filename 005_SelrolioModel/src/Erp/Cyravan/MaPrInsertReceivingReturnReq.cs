using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存收货退货单请求
    /// </summary>
    public class MaPrInsertReceivingReturnReq : BaseReq
    {
        public List<MaPrInsertReceivingReturnDetailReq> Detail { get; set; }
        public MaPrInsertReceivingReturnMasterReq Master { get; set; }
    }
}
