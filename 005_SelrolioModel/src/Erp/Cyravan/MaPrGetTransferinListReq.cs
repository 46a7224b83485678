namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取调入单列表请求
    /// </summary>
    public class MaPrGetTransferinListReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string BranchId { get; set; }
        public string BranchIdDb { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
    }
}
