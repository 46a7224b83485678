using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调价单请求
    /// </summary>
    public class MaPrInsertPriceadjustmentReq : BaseReq
    {
        public MaTPriceadjustmentMasterReq Master { get; set; }
        public List<MaTPriceadjustmentDetailReq> Detail { get; set; }
        public List<MaTPriceadjustmentBranchReq> Branch { get; set; }
    }
}
