namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 终端信息下载请求
    /// </summary>
    public class PdaInfoRequest
    {
        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
