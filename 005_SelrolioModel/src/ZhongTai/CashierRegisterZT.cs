namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台收银员登录通知请求
    /// </summary>
    public class CashierRegisterZT
    {
        public string cashierNo { get; set; }
        public string cashierName { get; set; }
        public string branchNo { get; set; }
        public string branchName { get; set; }
    }
}
