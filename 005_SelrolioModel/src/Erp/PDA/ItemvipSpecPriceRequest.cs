namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 专柜特价信息下载请求
    /// </summary>
    public class ItemvipSpecPriceRequest
    {
        public string select_content { get; set; }

        public string branch_no { get; set; }

        public string vip_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
