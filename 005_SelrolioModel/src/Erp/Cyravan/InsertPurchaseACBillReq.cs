using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存采购账款对账单请求
    /// </summary>
    public class InsertPurchaseACBillReq : BaseReq
    {
        public List<ma_t_check_supsheet_detail> Detail { get; set; }
        public ma_t_check_supsheet_master Master { get; set; }
    }
}
