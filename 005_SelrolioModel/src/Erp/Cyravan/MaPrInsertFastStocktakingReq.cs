using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存快速盘点单请求
    /// </summary>
    public class MaPrInsertFastStocktakingReq : BaseReq
    {
        public List<MaTFastStocktakingDetailReq> Detail { get; set; }
        public int DetailTotalCount { get; set; }
        public MaTFastStocktakingMasterReq Master { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
