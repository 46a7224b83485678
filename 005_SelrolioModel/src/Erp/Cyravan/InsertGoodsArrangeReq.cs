using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存商品陈列单请求
    /// </summary>
    public class InsertGoodsArrangeReq : BaseReq
    {
        public List<MaTItemFacingDetailReq> Detail { get; set; }
        public MaTItemFacingMasterReq Master { get; set; }
    }
}
