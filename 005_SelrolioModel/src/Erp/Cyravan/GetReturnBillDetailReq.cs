namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取退货单明细请求
    /// </summary>
    public class GetReturnBillDetailReq : BaseReq
    {
        public string BranchId { get; set; }
        public string FlowNo { get; set; }
    }
}
