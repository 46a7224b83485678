using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存盘点单请求
    /// </summary>
    public class MaPrInsertStocktakingReq : BaseReq
    {
        public List<MaTStocktakingDetailReq> Detail { get; set; }
        public int DetailTotalCount { get; set; }
        public MaTStocktakingMasterReq Master { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
