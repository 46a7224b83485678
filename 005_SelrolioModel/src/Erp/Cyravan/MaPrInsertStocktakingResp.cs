namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存盘点单返回信息
    /// </summary>
    public class MaPrInsertStocktakingResp
    {
        public string SheetNo { get; set; }
    }
}
