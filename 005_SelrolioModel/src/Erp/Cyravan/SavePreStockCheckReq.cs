using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存预盘点请求
    /// </summary>
    public class SavePreStockCheckReq : BaseReq
    {
        public List<PreStockCheckDetail> preStockCheckDetails { get; set; }
        public PreStockCheckMaster preStockCheckMaster { get; set; }
    }
}
