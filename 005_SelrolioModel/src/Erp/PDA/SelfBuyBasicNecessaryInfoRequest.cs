namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 自助购获取基础必要信息请求
    /// </summary>
    public class SelfBuyBasicNecessaryInfoRequest
    {
        public string imei { get; set; }

        public string appversion { get; set; }

        public string phonemodel { get; set; }

        public string screensize { get; set; }

        public string systemversion { get; set; }

        public string branchno { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
