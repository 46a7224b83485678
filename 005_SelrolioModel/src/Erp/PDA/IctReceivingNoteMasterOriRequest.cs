namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 收货单原单主表下载请求
    /// </summary>
    public class IctReceivingNoteMasterOriRequest
    {
        public string approve_date { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
