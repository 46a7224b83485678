namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员充值返回
    /// </summary>
    public class memberRechargeResp
    {
        public int rechargeBalance { get; set; }
        public int currentIntegralB { get; set; }
    }
}
