namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 特价信息下载请求
    /// </summary>
    public class PostSpecPriceRequest
    {
        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
