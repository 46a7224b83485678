using System.Collections.Generic;
using System.Data;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜订货-采购计划数据
    /// </summary>
    public class GetFreashPrBillPurchaseBillResp
    {
        public DataTable BranchList { get; set; }
        public List<GetFreashPrBillPurchaseBillResp3> ItemList { get; set; }
    }
}
