namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取退货单请求
    /// </summary>
    public class GetReturnBillReq : BaseReq
    {
        public string BranchId { get; set; }
        public string FlowNo { get; set; }
        public string VipNo { get; set; }
    }
}
