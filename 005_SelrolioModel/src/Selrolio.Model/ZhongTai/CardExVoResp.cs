namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员卡账户信息
    /// </summary>
    public class CardExVoResp
    {
    }
}
