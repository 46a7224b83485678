using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存配送退货收货单请求
    /// </summary>
    public class MaPrInsertDeliveryReturnReceivingReq : BaseReq
    {
        public List<MaTDeliveryReturnReceivingDetailReq> Detail { get; set; }
        public MaTDeliveryReturnReceivingMasterReq Master { get; set; }
    }
}
