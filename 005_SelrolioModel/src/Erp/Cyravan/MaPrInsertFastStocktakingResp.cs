namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存快速盘点单返回信息
    /// </summary>
    public class MaPrInsertFastStocktakingResp
    {
        public string SheetNo { get; set; }
    }
}
