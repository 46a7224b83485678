namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员预支付确认返回
    /// </summary>
    public class VipPrePaySubmitResponse
    {
    }
}
