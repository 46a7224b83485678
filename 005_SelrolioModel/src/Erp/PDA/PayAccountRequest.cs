namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取支付方式对账账户信息请求
    /// </summary>
    public class PayAccountRequest
    {
        public int CustId { get; set; }

        public string BranchNo { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
