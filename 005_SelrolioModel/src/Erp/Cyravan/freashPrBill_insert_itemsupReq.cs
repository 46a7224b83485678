using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜订货-维护供应商商品请求
    /// </summary>
    public class freashPrBill_insert_itemsupReq : BaseReq
    {
        public List<string> Details { get; set; }
        public string SheetNo { get; set; }
        public string SupId { get; set; }
    }
}
