namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 微派通订单修改响应实体
    /// </summary>
    public class UpdateWPTOrderStatusResp
    {
    }
}
