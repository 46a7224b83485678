namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售原单主表下载请求
    /// </summary>
    public class SmtSalesTicketOriMasterRequest
    {
        public string approve_date { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
