using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存配送收货单请求
    /// </summary>
    public class MaPrInsertDeliveryReceivingReq : BaseReq
    {
        public List<MaTDeliveryReceivingDetailReq> Detail { get; set; }
        public MaTDeliveryReceivingMasterReq Master { get; set; }
    }
}
