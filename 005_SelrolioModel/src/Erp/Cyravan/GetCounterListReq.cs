namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取柜台列表参数
    /// </summary>
    public class GetCounterListReq : BaseReq
    {
    }
}
