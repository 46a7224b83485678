using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存商品集合请求
    /// </summary>
    public class InsertAgrpGatherReq : BaseReq
    {
        public string BranchId { get; set; }
        public List<string> Details { get; set; }
        public string EntireFlag { get; set; }
        public string GatherId { get; set; }
        public string GatherName { get; set; }
        public string GatherNo { get; set; }
        public string OperIds { get; set; }
    }
}
