using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜订货-维护门店商品请求
    /// </summary>
    public class freashPrBill_insert_itemstockReq : BaseReq
    {
        public string BranchNo { get; set; }
        public List<string> Details { get; set; }
    }
}
