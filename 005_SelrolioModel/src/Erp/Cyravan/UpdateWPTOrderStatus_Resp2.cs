namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 微平台订单修改响应扩展信息
    /// </summary>
    public class UpdateWPTOrderStatus_Resp2
    {
        public string OnlineStatus { get; set; }
    }
}
