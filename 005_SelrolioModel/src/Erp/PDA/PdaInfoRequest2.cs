namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 终端信息下载请求（带时间戳）
    /// </summary>
    public class PdaInfoRequest2
    {
        public string row_version { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
