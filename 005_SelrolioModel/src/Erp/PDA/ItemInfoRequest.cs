namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 常用信息一起下载请求
    /// </summary>
    public class ItemInfoRequest
    {
        public string category { get; set; }

        public string currpageindex { get; set; }

        public string pagesize { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
