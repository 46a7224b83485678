namespace Selrolio.Model.Api
{
    /// <summary>
    /// 支付账户信息
    /// </summary>
    public class PayAccountSetPostDataResp : PayAccountSetPostData
    {
    }
}
