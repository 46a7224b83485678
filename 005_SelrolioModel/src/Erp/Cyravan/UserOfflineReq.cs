namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 用户下线请求
    /// </summary>
    public class UserOfflineReq : BaseReq
    {
    }
}
