namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取盘点单信息请求
    /// </summary>
    public class MaPrGetStocktakingInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
