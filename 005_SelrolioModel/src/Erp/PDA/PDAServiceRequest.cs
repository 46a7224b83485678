namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取跨扫服务IP和端口请求
    /// </summary>
    public class PDAServiceRequest
    {
        public string access_token { get; set; }
    }
}
