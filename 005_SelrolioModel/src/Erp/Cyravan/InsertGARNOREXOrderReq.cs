using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存外卖订单请求
    /// </summary>
    public class InsertGARNOREXOrderReq : BaseReq
    {
        public string Batch_no { get; set; }
        public string Branch_no { get; set; }
        public string cash_no { get; set; }
        public List<wm_t_temp_detail> Detail { get; set; }
        public wm_t_temp_master Master { get; set; }
        public string Oper_id { get; set; }
        public string Pay_way { get; set; }
        public string Type { get; set; }
    }
}
