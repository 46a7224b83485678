namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存打印条码单返回信息
    /// </summary>
    public class MaPrInsertPrintCodeResp
    {
        public string SheetNo { get; set; }
    }
}
