namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调价单返回信息
    /// </summary>
    public class MaPrInsertPriceadjustmentResp
    {
        public string SheetNo { get; set; }
    }
}
