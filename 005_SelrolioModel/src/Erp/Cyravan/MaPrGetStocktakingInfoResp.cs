namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 盘点单信息
    /// </summary>
    public class MaPrGetStocktakingInfoResp : MaTStocktakingDetailReq
    {
    }
}
