namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取会员充值套餐请求
    /// </summary>
    public class VipCzSuitReq : BaseReq
    {
        public string BranchNo { get; set; }
        public string CardSource { get; set; }
        public string userId { get; set; }
    }
}
