namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员预支付退款返回
    /// </summary>
    public class VipPrePayReturnMoneyResponse
    {
    }
}
