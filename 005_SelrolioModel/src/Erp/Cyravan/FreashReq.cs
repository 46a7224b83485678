namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 生鲜相关业务参数
    /// </summary>
    public class FreashReq
    {
    }
}
