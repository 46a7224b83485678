using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存采购计划单请求
    /// </summary>
    public class InsertPurchaseOrderPlanReq : BaseReq
    {
        public List<MaTReceivingNoteDetailReq> Detail { get; set; }
        public MaTReceivingNoteMasterReq Master { get; set; }
    }
}
