/*
 * Names the vip by vip_no, with an access token and a sig.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 读取会员详情
    /// </summary>
    public class SsPrGetVipDetailRequest
    {
        public string vip_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
