namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取特价信息请求
    /// </summary>
    public class MaPrGetSpecPriceReq : BaseReq
    {
        public string BranchNo { get; set; }
    }
}
