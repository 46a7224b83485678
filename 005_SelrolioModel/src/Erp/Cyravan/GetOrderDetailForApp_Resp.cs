namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取微平台订单详情响应
    /// </summary>
    public class GetOrderDetailForApp_Resp
    {
        public string code { get; set; }
        public GetMainOrderMasterResp data { get; set; }
        public bool IsOk { get; set; }
        public string msg { get; set; }
    }
}
