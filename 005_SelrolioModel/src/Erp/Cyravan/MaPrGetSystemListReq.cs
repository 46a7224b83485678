namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取系统参数列表请求
    /// </summary>
    public class MaPrGetSystemListReq : BaseReq
    {
    }
}
