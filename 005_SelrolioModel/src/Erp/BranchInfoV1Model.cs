namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 离线门店信息
    /// </summary>
    public class BranchInfoV1Model
    {
    }
}
