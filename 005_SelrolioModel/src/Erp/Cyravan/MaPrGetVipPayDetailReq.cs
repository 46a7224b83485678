namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询会员消费明细请求
    /// </summary>
    public class MaPrGetVipPayDetailReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string CardType { get; set; }
        public string PayType { get; set; }
        public string VipNo { get; set; }
    }
}
