namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台收银登录返回的门店信息
    /// </summary>
    public class ShopMessageVO
    {
        public long merchantAdminId { get; set; }
    }
}
