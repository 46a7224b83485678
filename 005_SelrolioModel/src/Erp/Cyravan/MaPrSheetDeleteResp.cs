namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 删除单据返回信息
    /// </summary>
    public class MaPrSheetDeleteResp
    {
        public string SheetNo { get; set; }
    }
}
