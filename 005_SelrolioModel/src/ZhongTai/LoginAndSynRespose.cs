namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台收银登录返回
    /// </summary>
    public class LoginAndSynRespose
    {
        public ShopMessageVO shopMessageVO { get; set; }
    }
}
