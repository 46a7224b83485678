namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取会员类型请求
    /// </summary>
    public class GetVipTypeReq : BaseReq
    {
    }
}
