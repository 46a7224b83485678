/*
 * Carries only the access token and sig for the configuration call.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 设置 获取参数配置请求参数
    /// </summary>
    public class SystSystemRequest
    {
        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
