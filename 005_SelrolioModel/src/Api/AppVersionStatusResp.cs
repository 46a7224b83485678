namespace Selrolio.Model.Api
{
    /// <summary>
    /// 商家小助手检测响应实体
    /// </summary>
    public class AppVersionStatusResp
    {
    }
}
