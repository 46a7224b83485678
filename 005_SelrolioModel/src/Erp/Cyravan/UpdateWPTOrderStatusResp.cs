/*
 * Carries an update reply: a text code and msg, an IsOk flag and an untyped extInfo.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 微派通订单修改响应实体
    /// </summary>
    public class UpdateWPTOrderStatusResp
    {
        public string code { get; set; }
        public string msg { get; set; }
        public bool IsOk { get; set; }
        public object extInfo { get; set; }
    }
}
