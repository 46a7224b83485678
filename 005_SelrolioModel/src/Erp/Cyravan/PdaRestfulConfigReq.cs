namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// PDA获取基础资料请求
    /// </summary>
    public class PdaRestfulConfigReq : BaseReq
    {
    }
}
