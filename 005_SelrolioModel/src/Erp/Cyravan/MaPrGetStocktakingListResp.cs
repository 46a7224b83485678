namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 盘点单列表
    /// </summary>
    public class MaPrGetStocktakingListResp : MaTStocktakingMasterReq
    {
    }
}
