namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 单号
    /// </summary>
    public class SheetNos
    {
        public string SheetNo { get; set; }
    }
}
